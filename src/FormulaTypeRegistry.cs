using System;
using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;

public static class FormulaTypeRegistry
{
    private static readonly TypeMatchRules _context;

    static FormulaTypeRegistry()
    {
        // The static constructor runs once before first use, so every rule below is in place
        // before GetRegistry returns.
        _context = new TypeMatchRules(true);
        GetRegistry().AddAssignableType(typeof(IFunction));

        // Functions match by name and type: Name, Description and ParameterNames properties, plus
        // a CreateEvaluateDelegate factory taking IBusinessModelState (the members every function
        // class has and FunctionRegistry reads).
        GetRegistry().AddNameRule(false, @"Name", typeof(string));
        GetRegistry().AddNameRule(false, @"Description", typeof(string));

        GetRegistry().AddNameRule(false, @"ParameterNames", typeof(string[]));
        GetRegistry().AddSignatureRule(false, @"CreateEvaluateDelegate", typeof(Delegate), new[] { typeof(IBusinessModelState) });
    }

    public static TypeMatchRules GetRegistry()
    {
        return _context;
    }
}
