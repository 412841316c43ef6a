using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

/// <summary>
/// Results of the XML importers (custom grids, CSV templates): the failures before validation as
/// Left errors, the formula checks, and the step that joins imported formulas to the formulas
/// already stored.
/// </summary>
public static class ResultFactory
{
    private const string ImportCategory = "Import";

    /// <summary>
    /// The text was XML but not of the expected shape.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> FailedResultError(XmlSyntaxException exception)
    {
        return Failed(new ErrorResult(exception.Message));
    }

    /// <summary>
    /// Reading failed otherwise (a value of the wrong type, a version too new, ...).
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> FailedResult(Exception exception)
    {
        return Failed(new ErrorResult(exception));
    }

    /// <summary>
    /// Empty or malformed text.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> InvalidArgumentErrorResult()
    {
        return Failed(new ErrorResult("The text is not valid XML"));
    }

    /// <summary>
    /// The imported formula's rules, domain and code; a name already stored is no error here,
    /// UpdateFormulaResults joins it to the stored formula.
    /// </summary>
    public static Errors FormulaErrors(FormulaObject formulaObject)
    {
        var errors = new Errors();
        if (formulaObject == null)
        {
            errors.AddError(ImportCategory, new ErrorResult("The formula is missing"));
            return errors;
        }

        errors.AddErrors(new FormulaObjectValidator(formulaObject, false).Errors);
        return errors;
    }

    /// <summary>
    /// For each item whose formula has the name of a stored formula, the item is pointed at the
    /// stored one when both have the same code, and the imported copy is dropped; with other code
    /// the imported formula is kept under a free name. Each decision is told in messages.
    /// </summary>
    public static void UpdateFormulaResults<T>(UnitOfWork unitOfWork, List<ImportedFormula> messages, IEnumerable<T> items,
        Func<T, FormulaObject> getFormula, Action<T, FormulaObject> setFormula)
    {
        foreach (T item in items)
        {
            FormulaObject imported = getFormula(item);
            if (imported == null)
            {
                continue;
            }

            FormulaObject stored = FormulaListViewModel.QueryFormulasByName(unitOfWork, true, imported.Name)
                .FirstOrDefault(f => f != imported);
            if (stored == null)
            {
                messages.Add(new ImportedFormula(MessageType.Info, string.Format("Formula '{0}' imported", imported.Name)));
                continue;
            }

            if (stored.Code == imported.Code && stored.DomainKey == imported.DomainKey)
            {
                setFormula(item, stored);
                imported.Delete();
                messages.Add(new ImportedFormula(MessageType.Info, string.Format("Formula '{0}' already exists and is used", stored.Name)));
                continue;
            }

            string name = imported.Name;
            int number = 2;
            while (FormulaListViewModel.QueryFormulasByName(unitOfWork, true, name).Any(f => f != imported))
            {
                name = string.Format("{0} ({1})", imported.Name, number++);
            }

            messages.Add(new ImportedFormula(MessageType.Warning,
                string.Format("Formula '{0}' exists with other code; the imported one is named '{1}'", imported.Name, name)));
            imported.Name = name;
        }
    }

    private static IEither<Errors, IEnumerable<ImportedFormula>> Failed(ErrorResult error)
    {
        var errors = new Errors();
        errors.AddError(ImportCategory, error);
        return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
    }
}
