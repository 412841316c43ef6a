/*
 * Holds an unsigned native-size integer as a typed value that can be read and written as an
 * object, cloned, and filled from other numeric typed values.
 */
using System;

sealed internal class NativeWordValue : TypedValue
{
  private UIntPtr nativeValue;

  public NativeWordValue()
    : base(ValueTypeCode.NativeWord)
  {
  }

  public UIntPtr GetNativeValue()
  {
    return nativeValue;
  }

  public void SetNativeValue(UIntPtr value)
  {
    nativeValue = value;
  }

  /// <summary>
  /// Copies the value type as well as the number, since Combine may have replaced the type set by
  /// the constructor.
  /// </summary>
  public override TypedValue Clone()
  {
    var b = new NativeWordValue();
    b.SetNativeValue(nativeValue);
    b.SetValueType(GetValueType());
    return b;
  }

  public override object GetValue()
  {
    return GetNativeValue();
  }

  public override void SetValue(object value)
  {
    SetNativeValue((UIntPtr)value);
  }

  /// <summary>
  /// Changes and returns this instance rather than making a new one. It takes a's value type, then
  /// converts a's number by type code: byte and short go through uint, most others through ulong.
  /// An unlisted code throws ArgumentOutOfRangeException after the value type has already changed.
  /// </summary>
  public override TypedValue Combine(TypedValue a)
  {
    this.SetValueType(a.GetValueType());
    switch (a.GetTypeCode())
    {
      case 1:
        SetNativeValue((UIntPtr)(ulong)((IntValueBox)a).GetIntValue());
        break;
      case 7:
        SetNativeValue(((NativeWordValue)a).GetNativeValue());
        break;
      case 8:
        SetNativeValue((UIntPtr)(ulong)((DecimalNumber)a).GetDecimalValue());
        break;
      case 9:
        SetNativeValue((UIntPtr)((ULongVariant)a).GetValue2());
        break;
      case 10:
        SetNativeValue((UIntPtr)(uint)((ByteValue)a).GetByteValue());
        break;
      case 13:
        SetNativeValue(new UIntPtr(Convert.ToUInt64(((EnumValueWrapper)a).GetEnumValue())));
        break;
      case 17:
        SetNativeValue((UIntPtr)(uint)((ShortNumber)a).GetShortValue());
        break;
      case 19:
        SetNativeValue((UIntPtr)(ulong)((FloatSetting)a).ReadValue());
        break;
      case 20:
        SetNativeValue((UIntPtr)(ulong)((DoubleValue)a).GetValue4());
        break;
      case 23:
        SetNativeValue((UIntPtr)((UInt32Holder)a).ReadValue());
        break;
      case 26:
        SetNativeValue((UIntPtr)(ulong)((CharNumber)a).GetCharValue());
        break;
      default:
        throw new ArgumentOutOfRangeException();
    }
    return this;
  }
}
