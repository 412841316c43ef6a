// Stands in for DevExpress.Data.Filtering.ICustomFunctionOperator and ICustomFunctionOperatorFormattable:
// a function that criteria texts call by name, e.g. CurrentUserObjectId().
using System;

namespace DevExpress.Data.Filtering
{
    /// <summary>A function callable from criteria text by its <see cref="Name"/>.</summary>
    public interface ICustomFunctionOperator
    {
        string Name { get; }

        Type ResultType(params Type[] operands);

        object Evaluate(params object[] operands);
    }

    /// <summary>A custom function that can also write itself into query text of a data store.</summary>
    public interface ICustomFunctionOperatorFormattable : ICustomFunctionOperator
    {
        string Format(Type providerType, params string[] operands);
    }
}
