using System;
using System.Reflection;
using System.Linq.Expressions;

/// <summary>
/// Reads and writes one .NET property for the formula runtime (BoundPropertyValue), as FieldAccessor
/// does for a field.
/// </summary>
internal sealed class PropertyAccessor
{
    private readonly PropertyInfo _mPropertyInfo;

    private Func<object, object> _getter;

    private Action<object, object> _setter;

    public PropertyAccessor(PropertyInfo propertyInfo)
    {
        this._mPropertyInfo = propertyInfo;
    }

    public string Name
    {
        get
        {
            return this._mPropertyInfo.Name;
        }
    }

    public Type PropertyType
    {
        get
        {
            return this._mPropertyInfo.PropertyType;
        }
    }

    /// <summary>
    /// Writable when the property has a public setter.
    /// </summary>
    public bool IsWritable()
    {
        return this._mPropertyInfo.GetSetMethod() != null;
    }

    /// <summary>
    /// The getter is compiled once on first use and cached; a static property ignores the target.
    /// </summary>
    public FormulaValue GetValue(Context context, object target)
    {
        if (this._getter == null)
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(object), "target");
            Expression instance = this._mPropertyInfo.GetGetMethod().IsStatic ? null : Expression.Convert(parameterExpression, this._mPropertyInfo.DeclaringType);
            // value: (object target) => (object)((T)target).Property
            this._getter = Expression.Lambda<Func<object, object>>(
                Expression.Convert(Expression.Property(instance, this._mPropertyInfo), typeof(object)), parameterExpression).Compile();
        }
        return FormulaValue.Create(context, this._getter(target));
    }

    /// <summary>
    /// The value is cast to the property type, so a value of the wrong type throws
    /// InvalidCastException; callers convert it first.
    /// </summary>
    public void SetValue(Context context, object target, object value)
    {
        if (this._setter == null)
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(object), "target");
            ParameterExpression parameterExpression2 = Expression.Parameter(typeof(object), "value");
            Expression instance = this._mPropertyInfo.GetSetMethod().IsStatic ? null : Expression.Convert(parameterExpression, this._mPropertyInfo.DeclaringType);
            // value: ((SomeType)target).Property = (AnotherType)value
            this._setter = Expression.Lambda<Action<object, object>>(
                Expression.Assign(Expression.Property(instance, this._mPropertyInfo), Expression.Convert(parameterExpression2, this._mPropertyInfo.PropertyType)),
                parameterExpression, parameterExpression2).Compile();
        }
        this._setter(target, value);
    }
}
