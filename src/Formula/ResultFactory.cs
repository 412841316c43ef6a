using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel.Formula;

/// <summary>
/// The shared steps of the XML imports (brokerage formulas, custom grids, CSV templates): the
/// results of a failed read, the checks of an imported formula, and the joining of imported
/// formulas and currencies to the ones the database already holds.
/// </summary>
public static class ResultFactory
{
    private const string ImportCategory = "Import";

    /// <summary>
    /// The XML broke the format's rules (an unknown element, a missing version): its message.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> FromXmlSyntaxError(XmlSyntaxException exception)
    {
        return Failed(new ErrorResult(exception.Message));
    }

    /// <summary>
    /// Reading failed for another reason (a value of the wrong type, a database error): the
    /// exception itself, so that the error view can show its details.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> FromException(Exception exception)
    {
        return Failed(new ErrorResult(exception));
    }

    /// <summary>
    /// The text was empty or not well-formed XML: nothing was read.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> EmptyImport()
    {
        return Failed(new ErrorResult("The text to import is empty or is not well-formed XML."));
    }

    public static IEither<Errors, IEnumerable<ImportedFormula>> FailedResultError(XmlSyntaxException exception) => FromXmlSyntaxError(exception);

    public static IEither<Errors, IEnumerable<ImportedFormula>> FailedResult(Exception exception) => FromException(exception);

    public static IEither<Errors, IEnumerable<ImportedFormula>> InvalidArgumentErrorResult() => EmptyImport();

    public static IEither<Errors, IEnumerable<ImportedFormula>> XmlSyntaxErrorOrInvalid(XmlSyntaxException exception) => FromXmlSyntaxError(exception);

    public static IEither<Errors, IEnumerable<ImportedFormula>> ErrorOrInvalid(Exception exception) => FromException(exception);

    public static IEither<Errors, IEnumerable<ImportedFormula>> Invalid() => EmptyImport();

    /// <summary>
    /// The errors of an imported formula: its own rules and script, each parameter against the
    /// others and each include against the others. A formula of the same name already in the
    /// database is no error: the import uses that one (ImportFormulas). No formula, no errors.
    /// </summary>
    public static Errors ValidateFormula(FormulaObject formulaObject)
    {
        Errors errors = new Errors();
        if (formulaObject == null)
        {
            return errors;
        }

        errors.AddErrors(new FormulaObjectValidator(formulaObject, false).Errors);
        List<ParameterBaseObject> parameters = formulaObject.ParameterBaseObjects.ToList();
        foreach (ParameterBaseObject parameter in parameters)
        {
            errors.AddErrors(new ParameterObjectValidator(parameters, parameter).Errors);
        }
        List<IncludeObject> includes = formulaObject.IncludeObjects.ToList();
        foreach (IncludeObject include in includes)
        {
            errors.AddErrors(new IncludeObjectValidator(includes, include).Errors);
        }
        return errors;
    }

    public static Errors FormulaErrors(FormulaObject formulaObject) => ValidateFormula(formulaObject);

    /// <summary>
    /// Joins each imported object's formula to the database: when a formula of that name is
    /// already stored, the object takes the stored one and the imported copy is dropped;
    /// otherwise the imported formula is kept and saved with the unit of work. Each step adds
    /// an info message.
    /// </summary>
    public static void ImportFormulas<T>(UnitOfWork unitOfWork, List<ImportedFormula> messages, IEnumerable<T> objects, Func<T, FormulaObject> getFormula, Action<T, FormulaObject> setFormula)
    {
        foreach (T item in objects.ToList())
        {
            FormulaObject imported = getFormula(item);
            if (imported == null)
            {
                continue;
            }

            FormulaObject stored = FormulaListViewModel.QueryFormulasByName(unitOfWork, false, imported.Name).FirstOrDefault(f => f != imported);
            if (stored != null)
            {
                setFormula(item, stored);
                imported.Delete();
                messages.Add(new ImportedFormula(MessageType.Info, string.Format(CultureInfo.CurrentCulture, "Formula '{0}' already exists; the existing formula is used.", imported.Name)));
            }
            else
            {
                messages.Add(new ImportedFormula(MessageType.Info, string.Format(CultureInfo.CurrentCulture, "Formula '{0}' imported.", imported.Name)));
            }
        }
    }

    public static void UpdateFormulaResults<T>(UnitOfWork unitOfWork, List<ImportedFormula> messages, IEnumerable<T> objects, Func<T, FormulaObject> getFormula, Action<T, FormulaObject> setFormula)
    {
        ImportFormulas(unitOfWork, messages, objects, getFormula, setFormula);
    }

    /// <summary>
    /// Joins each imported object's currency to the database: a stored currency with the same
    /// code is used in place of the imported copy; otherwise the imported currency is kept.
    /// </summary>
    public static void ImportCurrencies<T>(UnitOfWork unitOfWork, List<ImportedFormula> messages, IEnumerable<T> objects, Func<T, CurrencyObject> getCurrency, Action<T, CurrencyObject> setCurrency)
    {
        foreach (T item in objects.ToList())
        {
            CurrencyObject imported = getCurrency(item);
            if (imported == null)
            {
                continue;
            }

            string code = imported.Code;
            CurrencyObject stored = new XPQuery<CurrencyObject>(unitOfWork, false).Where(c => c.Code == code).ToList().FirstOrDefault(c => c != imported);
            if (stored != null)
            {
                setCurrency(item, stored);
                imported.Delete();
                messages.Add(new ImportedFormula(MessageType.Info, string.Format(CultureInfo.CurrentCulture, "Currency '{0}' already exists; the existing currency is used.", code)));
            }
            else
            {
                messages.Add(new ImportedFormula(MessageType.Info, string.Format(CultureInfo.CurrentCulture, "Currency '{0}' imported.", code)));
            }
        }
    }

    private static IEither<Errors, IEnumerable<ImportedFormula>> Failed(ErrorResult error)
    {
        Errors errors = new Errors();
        errors.AddError(ImportCategory, error);
        return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
    }
}
