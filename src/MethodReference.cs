/*
 * Wraps a reflection MethodBase as a TypedValue tagged with the Method type code, so a method can
 * travel with other typed values.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed class MethodReference : TypedValue {
    
    private System.Reflection.MethodBase method;

    public MethodReference() : base(ValueTypeCode.Method) {
    }
    
    public System.Reflection.MethodBase GetMethod() {
        return this.method;
    }
    
    public void SetMethod(System.Reflection.MethodBase value) {
        this.method = value;
    }
    
    /// <summary>
    /// Returns the native entry point from the method's runtime handle. The method must be set
    /// first, or the call fails on a null reference.
    /// </summary>
    public System.IntPtr FunctionPointer() {
        return this.GetMethod().MethodHandle.GetFunctionPointer();
    }
    
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public override object GetValue() {
        return this.GetMethod();
    }
    
    [System.Runtime.CompilerServices.SpecialNameAttribute()]
    public override void SetValue(object value) {
        this.SetMethod(((System.Reflection.MethodBase)(value)));
    }
    
    public override TypedValue Combine(TypedValue other) {
        // The value type is copied before the code check, so it has already changed when the
        // exception is thrown.
        this.SetValueType(other.GetValueType());
        int code = other.GetTypeCode();
        if ((code == 11)) {
            this.SetMethod(((MethodReference)(other)).GetMethod());
        }
        else {
            throw new System.ArgumentOutOfRangeException();
        }
        return this;
    }
    
    /// <summary>
    /// The copy refers to the same MethodBase object and copies the value type.
    /// </summary>
    public override TypedValue Clone() {
        MethodReference copy = new MethodReference();
        copy.SetMethod(this.method);
        copy.SetValueType(this.GetValueType());
        return copy;
    }
}
