internal sealed partial class ValueFunction : FunctionBase, IExpressionCombiner {
    /// <summary>
    /// Set once in Create and used as the prototype of every node BuildNode makes.
    /// </summary>
    private FormulaFunctions operand;

    public static ValueFunction Create(Context context) {
        var function = new ValueFunction(context);
        function.SetExtensible(true);
        function.SetPrototype(context.GetFunctionConstructor().GetPrototypeObject());
        // The operand has to be set before the second parameter, which reads it through Operand().
        function.SetOperand(FormulaFunctions.Create(context, function));
        function.AddFormulaParameter(ResourceStrings.Lookup(-467440394), (FormulaValue)1d, false, false, false);
        function.AddFormulaParameter(ResourceStrings.Lookup(-467440455), (FormulaValue)function.Operand(), false, false, false);
        return function;
    }

    public void AddConstants() {
        // With all 96 bits set and scale zero, these are the largest decimal and its negative.
        AddFormulaParameter(ResourceStrings.Lookup(-467442345), (FormulaValue)new decimal(-1, -1, -1, false, 0), false, false, false);
        AddFormulaParameter(ResourceStrings.Lookup(-467442329), (FormulaValue)new decimal(-1, -1, -1, true, 0), false, false, false);
    }

    public override FormulaValue Invoke(FormulaValue value, FormulaValue[] arguments) {
        // No arguments gives zero; otherwise only the first argument is converted to decimal and
        // any others are ignored.
        if (arguments.Length == 0) {
            return (FormulaValue)decimal.Zero;
        }

        var first = (FormulaValue)FormulaTypeConversion.ToDecimal(FormulaArguments.GetAt(arguments, 0));
        return first;
    }

    /// <summary>
    /// Applies the same argument rule as Invoke but returns a node holding the value instead of the
    /// value itself.
    /// </summary>
    public FormulaExpression Create(FormulaValue[] arguments) {
        decimal value;
        if (arguments.Length == 0) {
            value = decimal.Zero;
        } else {
            value = FormulaTypeConversion.ToDecimal(FormulaArguments.GetAt(arguments, 0));
        }

        return BuildNode(value);
    }

    public FormulaFunctions Operand() {
        return operand;
    }

    private void SetOperand(FormulaFunctions value) {
        operand = value;
    }

    public FormulaNode BuildNode(decimal value) {
        var node = new FormulaNode(GetContext());
        node.SetPrototype(Operand());
        node.SetValue((FormulaValue)value);
        node.SetExtensible(true);
        return node;
    }
}
