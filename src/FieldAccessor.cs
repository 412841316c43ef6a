/*
 * Reads and writes one field, static or instance, through delegates built from expression trees.
 * Each delegate is compiled on the first GetValue or SetValue call, stored in a field and reused
 * after that, so the reflection and compile cost is paid once per accessor. Targets and values
 * pass as object, and the delegates cast them to the declaring type and the field type.
 */
using System;
using System.Reflection;
using System.Linq.Expressions;

internal sealed class FieldAccessor
{
    private readonly FieldInfo _mFieldInfo;

    private Func<object, object> _getter;

    private Action<object, object> _setter;

    public FieldAccessor(FieldInfo fieldInfo)
    {
        this._mFieldInfo = fieldInfo;
    }

    public string Name
    {
        get
        {
            return this._mFieldInfo.Name;
        }
    }

    public Type FieldType
    {
        get
        {
            return this._mFieldInfo.FieldType;
        }
    }

    /// <summary>
    /// True unless the field is init-only, that is readonly in C#. The setter below assigns the
    /// field as it stands, and Expression.Assign rejects an init-only field when the tree is built.
    /// </summary>
    public bool IsWritable()
    {
        return !((this._mFieldInfo.Attributes & FieldAttributes.InitOnly) == FieldAttributes.InitOnly);
    }

    public FormulaValue GetValue(Context context, object target)
    {
        if (this._getter == null)
        {
            // The getter takes target even for a static field, so both cases share one delegate
            // type; the static version ignores it.
            ParameterExpression parameterExpression = Expression.Parameter(typeof(object), "target");

            if (this._mFieldInfo.IsStatic)
            {
                // get this static field value
                this._getter = Expression.Lambda<Func<object, object>>(
                Expression.Convert(
                Expression.Field(
                (Expression)null, // static
                this._mFieldInfo), typeof(object)), parameterExpression).Compile();
            }
            else
            {
                // value: (object target) => (object)((T)target).m_field

                this._getter = Expression.Lambda<Func<object, object>>(
                Expression.Convert(
                Expression.Field(
                Expression.Convert(
                parameterExpression, this._mFieldInfo.DeclaringType), this._mFieldInfo), typeof(object)), parameterExpression).Compile();
            }
        }

        // The raw object, boxed if the field is a value type, is handed to FormulaValue.Create
        // with the caller's context.
        return FormulaValue.Create(context, this._getter(target));
    }

    public void SetValue(Context context, object target, object value)
    {
        if (this._setter == null)
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(object), "target");

            ParameterExpression parameterExpression2 = Expression.Parameter(typeof(object), "value");

            if (this._mFieldInfo.IsStatic)
            {
                this._setter = Expression.Lambda<Action<object, object>>(
                    Expression.Assign(
                        Expression.Field(
                            (Expression)null,
                            this._mFieldInfo),
                        Expression.Convert(parameterExpression2, this._mFieldInfo.FieldType)),
                        parameterExpression, parameterExpression2).Compile();
            }
            else
            {
                // value: ((SomeType)target).m_field = (AnotherType)value  : [SomeType : target] and [AnotherType : value]
                this._setter = Expression.Lambda<Action<object, object>>(
                    Expression.Assign(
                        Expression.Field(
                            Expression.Convert(
                                parameterExpression,
                                this._mFieldInfo.DeclaringType),
                            this._mFieldInfo),
                        Expression.Convert(parameterExpression2, this._mFieldInfo.FieldType)),
                        parameterExpression, parameterExpression2).Compile();
            }
        }
        this._setter(target, value);
    }
}
