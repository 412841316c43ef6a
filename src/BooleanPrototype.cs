using System;

internal sealed partial class BooleanPrototype : MessageEnvelope
{
    /// <summary>
    /// Builds an extensible node under the object constructor's prototype whose request flag starts
    /// false. The command is stored under a fixed member name.
    /// </summary>
    public static BooleanPrototype Create(Context context, NodeCommand command)
    {
        var node = new BooleanPrototype(context);
        node.SetPrototype(context.GetObjectConstructor().GetPrototypeObject());
        node.SetRequest((FormulaValue)false);
        node.SetExtensible(true);
        node.DefineMember(ResourceStrings.Lookup(-467440584), (FormulaValue)command, true, false, true);
        return node;
    }

    public void RegisterOperators()
    {
        // Both operators are bound to this node's context but act on the value they receive, not
        // on this node.
        DefineMember(ResourceStrings.Lookup(-467440599), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(FormatRequestValue)), true, false, true);
        DefineMember(ResourceStrings.Lookup(-467442766), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(GetRequestValue)), true, false, true);
    }

    FormulaValue GetRequestValue(FormulaValue value, FormulaValue[] arguments)
    {
        // A null value passes through unchanged, so a null input to FormatRequestValue takes the
        // false branch.
        if (value.IsNull())
        {
            return value;
        }

        // A value that is not a MessageEnvelope calls ThrowInvalidValue, which raises the
        // context's last error.
        return value.CastOrFail<MessageEnvelope>(new Action<FormulaValue>(ThrowInvalidValue)).GetRequest();
    }

    FormulaValue FormatRequestValue(FormulaValue value, FormulaValue[] arguments)
    {
        string result;
        // Picks one of two fixed strings according to the request flag.
        if (GetRequestValue(value, FormulaArguments.EmptyValues).IsTrue())
        {
            result = ResourceStrings.Lookup(-467442856);
        }
        else
        {
            result = ResourceStrings.Lookup(-467442868);
        }

        return (FormulaValue)result;
    }

    void ThrowInvalidValue(FormulaValue value)
    {
        throw new ErrorDetailException(GetContext().GetTypeError());
    }
}
