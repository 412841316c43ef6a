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

        // Functions match by name and type: Name, Description and Inputs properties, plus a
        // BuildPropertiesExpression delegate taking IBusinessModelState.
        GetRegistry().AddNameRule(false, @"Name", typeof(string));
        GetRegistry().AddNameRule(false, @"Description", typeof(string));

        GetRegistry().AddNameRule(false, @"Inputs", typeof(string[]));
        GetRegistry().AddSignatureRule(false, @"BuildPropertiesExpression", typeof(Delegate), new[] { typeof(IBusinessModelState) });
    }

    public static TypeMatchRules GetRegistry()
    {
        return _context;
    }
}
