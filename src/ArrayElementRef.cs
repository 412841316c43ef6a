/*
 * Binds a value to one element of an array, addressed by an array and a long index, so reads and
 * writes go through Array.GetValue and Array.SetValue. Combine and Clone copy the array, index,
 * target type and value type, and IsCompatibleWith matches on index and array identity.
 */
using System;

internal sealed class ArrayElementRef : ValueBinding {
    private Array _array;
    private long _index;

    public ArrayElementRef() : base(ValueTypeCode.ArrayElement) {
    }

    public Array GetArray() {
        return _array;
    }

    public void SetArray(Array array) {
        _array = array;
    }

    public long GetIndex() {
        return _index;
    }

    public void SetIndex(long index) {
        _index = index;
    }

    public override object ReadValue() {
        return _array.GetValue(_index);
    }

    public override void WriteValue(object value) {
        _array.SetValue(value, _index);
    }

    public override TypedValue Combine(TypedValue other) {
        SetValueType(other.GetValueType());
        var typeCode = other.GetTypeCode();
        // Only a source with type code 4 is accepted and cast to ArrayElementRef; any other code
        // throws ArgumentOutOfRangeException.
        if (typeCode == 4) {
            var source = (ArrayElementRef)other;
            SetArray(source.GetArray());
            SetIndex(source.GetIndex());
            SetTargetType(source.GetTargetType());
        } else {
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }

    public override TypedValue Clone() {
        var copy = new ArrayElementRef();
        copy.SetArray(_array);
        copy.SetIndex(_index);
        copy.SetTargetType(GetTargetType());
        copy.SetValueType(GetValueType());
        return copy;
    }

    public override bool IsCompatibleWith(ValueBinding other) {
        var source = (ArrayElementRef)other;
        // Arrays compare by reference, so two different arrays with equal contents do not match.
        return GetIndex() == source.GetIndex() && ReferenceEquals(GetArray(), source.GetArray());
    }
}
