/*
 * Builds a formula-engine function object that turns its first argument into text, either as a
 * plain value through Invoke or as a character-source node through Create and CreateNode. Create
 * wires the prototype, a second FunctionDefinition and two read-only properties, and
 * RegisterFunction adds a helper that builds a string from numbers. CreateNode uses the stored
 * definition as each node's prototype, so the static Create must run before any node is made.
 */
using System;

internal sealed partial class ConcatenateFunction : FunctionBase, IExpressionCombiner
{
  private FunctionDefinition _Definition2;

  public static ConcatenateFunction Create(Context context)
  {
    var function = new ConcatenateFunction(context);
    function.SetExtensible(true);
    function.SetPrototype(context.GetObjectFunction().GetPrototype());
    // The definition is stored before the property below reads it back through GetDefinition2.
    function.SetDefinition2(FunctionDefinition.Create(context, function));
    // The same resource key later holds each node's text length in CreateNode; here it is fixed at
    // 1 on the function.
    function.DefineProperty(ResourceStrings.Lookup(-467440394), (FormulaValue)1, false, false, false);
    function.DefineProperty(ResourceStrings.Lookup(-467440455), (FormulaValue)function.GetDefinition2(), false, false, false);
    return function;
  }

  public void RegisterFunction()
  {
    DefineProperty(ResourceStrings.Lookup(-467446119), (FormulaValue)new DelegateFunction(GetContext(), new Func<FormulaValue, FormulaValue[], FormulaValue>(FromCharCodes), 1), true, false, true);
  }

  private static FormulaValue FromCharCodes(FormulaValue thisValue, FormulaValue[] arguments)
  {
    // This produces one character per argument, in order, each from the argument's numeric value;
    // no arguments give an empty string.
    var characters = new char[arguments.Length];
    for (var index = 0; index < characters.Length; index++)
      characters[index] = (char)FormulaTypeConversion.ToNumber(FormulaArguments.GetItem(arguments, index));
    return (FormulaValue)new string(characters);
  }

  public override FormulaValue Invoke(FormulaValue thisValue, FormulaValue[] arguments)
  {
    // Only the first argument is used, and any extra ones are ignored.
    if (arguments.Length == 0)
      return FormulaValue.Empty;

    return (FormulaValue)FormulaTypeConversion.ToText(FormulaArguments.GetItem(arguments, 0));
  }

  public FormulaExpression Create(FormulaValue[] arguments)
  {
    var value = arguments.Length == 0 ? FormulaValue.Empty : FormulaArguments.GetItem(arguments, 0);
    return CreateNode(value);
  }

  /// <summary>
  /// This returns null until Create has called SetDefinition2.
  /// </summary>
  public FunctionDefinition GetDefinition2() => _Definition2;

  private void SetDefinition2(FunctionDefinition definition)
  {
    _Definition2 = definition;
  }

  public StringCharacterSource CreateNode(FormulaValue value)
  {
    var source = new StringCharacterSource(GetContext());
    source.SetPrototype(GetDefinition2());
    source.SetExtensible(true);
    // String values are kept as they are, while anything else is converted to text first; either
    // way, the length property matches the stored text.
    if (value.IsString())
    {
      source.SetSource(value);
      source.DefineProperty(ResourceStrings.Lookup(-467440394), (FormulaValue)value.AsString().Length, false, false, false);
    }
    else
    {
      var text = FormulaTypeConversion.ToText(value);
      source.SetSource((FormulaValue)text);
      source.DefineProperty(ResourceStrings.Lookup(-467440394), (FormulaValue)text.Length, false, false, false);
    }
    return source;
  }
}
