using System;

abstract class TypedValue
{
    private readonly int _index;
    private System.Type _type;

    public abstract object GetValue();

    public abstract void SetValue(object value);

    public abstract TypedValue Combine(TypedValue other);

    public abstract TypedValue Clone();

    protected TypedValue(int index)
    {
        _index = index;
    }

    /// <summary>
    /// An existing TypedValue is returned as is, not copied. With a null type and a null value the
    /// result is an empty DecimalNumber.
    /// </summary>
    public static TypedValue Create(object value, System.Type type)
    {
        var typedValue = value as TypedValue;
        if (typedValue != null)
        {
            return typedValue;
        }

        if (type == null)
        {
            if (value != null)
            {
                type = value.GetType();
            }
            else
            {
                return new DecimalNumber();
            }
        }

        type = TypeUtilities.StripElementType(type);

        // Each serialization type code picks one wrapper. Codes with no case of their own fall
        // back to DecimalNumber.
        switch (TypeUtilities.GetSerializationTypeCode(type))
        {
            case 2:
                typedValue = new TextValue();
                break;
            case 20:
                typedValue = new DoubleValue();
                break;
            case 19:
                typedValue = new FloatSetting();
                break;
            case 0:
                typedValue = new ByteNumber();
                break;
            case 12:
                typedValue = new CharValue();
                break;
            case 9:
                typedValue = new ULongVariant();
                break;
            case 23:
                typedValue = new UInt32Holder();
                break;
            case 17:
                typedValue = new ShortNumber();
                break;
            case 26:
                typedValue = new CharNumber();
                break;
            case 1:
                typedValue = new IntValueBox();
                break;
            case 25:
                typedValue = new UIntNumber();
                break;
            case 10:
                typedValue = new ByteValue();
                break;
            case 3:
                typedValue = new IntNumber();
                break;
            case 15:
                typedValue = new IntPtrValue();
                break;
            case 7:
                typedValue = new NativeWordValue();
                break;
            case 8:
                typedValue = new DecimalNumber();
                // Records the runtime type of the value unless it is exactly object, so the type
                // can be read back later.
                if ((value != null) && (value.GetType() != TypeUtilities.ObjectTypeRef))
                {
                    typedValue.SetValueType(value.GetType());
                }
                break;
            case 16:
                typedValue = new ArrayValue();
                break;
            case 13:

                Enum enumValue;
                if (value == null)
                {
                    // A null value becomes the enum's default, the member equal to zero.
                    enumValue = (Enum)Activator.CreateInstance(type);
                }
                else
                {
                    enumValue = (Enum)Enum.ToObject(type, value);
                }

                typedValue = new EnumValueWrapper(enumValue);
                // Returns early because the enum wrapper already holds its value, so the SetValue
                // call below is skipped.
                return typedValue;

            case 22:
                var decimalNumber = new DecimalNumber();
                decimalNumber.SetValueType(type);
                typedValue = decimalNumber;
                break;

            case 24:

                if (value == null)
                {
                    value = Activator.CreateInstance(type);
                }
                else if (value.GetType() != type)
                {
                    try
                    {
                        // If conversion fails the value is kept with its original type, not
                        // rejected.
                        value = Convert.ChangeType(value, type);
                    }
                    catch
                    {
                        // ignored
                    }
                }

                typedValue = new BoxedValueContainer(value);
                // Returns early because the container was built with the value.
                return typedValue;
            case 4:
            case 5:
            case 6:
            case 11:
            case 14:
            case 18:
            case 21:
            default:
                typedValue = new DecimalNumber();
                break;
        }

        // Only a non-null value is stored; a null value leaves the wrapper at its default.
        if (value != null)
        {
            typedValue.SetValue(value);
        }

        return typedValue;
    }

    public int GetTypeCode()
    {
        return _index;
    }

    public System.Type GetValueType()
    {
        return _type;
    }

    public void SetValueType(System.Type type)
    {
        _type = type;
    }
}
