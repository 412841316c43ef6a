using System;

/// <summary>
/// Where the program gets its script services: a script for a formula's text, and the check of a
/// text before it is saved (formulas, includes, the preprocessing code of CSV columns).
/// </summary>
public static partial class CsvServices
{
    private static readonly FormulaSourceChecker checker = new FormulaSourceChecker();

    public static FormulaScript CreateFormulaScript(string source)
    {
        return new FormulaScript(source);
    }

    public static FormulaSourceChecker GetInstance()
    {
        return checker;
    }

    public static FormulaSourceChecker GetFormulaManager()
    {
        return checker;
    }
}

/// <summary>
/// Checks that a text is a well-formed script; on failure the exception's message names the line,
/// the column and what was wrong.
/// </summary>
public sealed class FormulaSourceChecker
{
    public bool VerifyClassIntegrity(string code, out Exception exception)
    {
        try
        {
            FormulaScript.Parse(code);
            exception = null;
            return true;
        }
        catch (ParseException parseException)
        {
            exception = parseException;
            return false;
        }
    }

    public bool ValidateAndScanFormulaInput(string code, out Exception exception)
    {
        return VerifyClassIntegrity(code, out exception);
    }
}
