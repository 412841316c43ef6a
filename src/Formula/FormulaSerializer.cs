using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;

/// <summary>
/// Imports and exports instrument formulas (.xif files) as XML, as BrokerageFormulaXml does for
/// brokerage formulas: the import reads, checks everything, joins the formulas to stored ones of
/// the same name and saves in one commit.
/// </summary>
public static class FormulaSerializer
{
    private const string RootElement = "InstrumentFormulaObject";

    /// <summary>
    /// Left with every error found when the text cannot be read or does not pass the checks
    /// (nothing is saved then); Right with the import's messages and a final info message.
    /// </summary>
    public static IEither<Errors, IEnumerable<ImportedFormula>> LoadInstrumentFormulaXmlBulk(TypeSafeObjectID<UserObject> userId, string xml)
    {
        if (string.IsNullOrWhiteSpace(xml) || !XmlHelper.IsWellFormed(xml))
        {
            return ResultFactory.EmptyImport();
        }

        using (XmlReader reader = new XmlTextReader(xml, XmlNodeType.Element, null) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
        {
            UserDataHolder userData = new UserDataHolder(userId, false, false);
            InstrumentFormulaXml serializer = new InstrumentFormulaXml(userData);
            try
            {
                serializer.ReadXml(reader);
            }
            catch (XmlSyntaxException syntaxException)
            {
                return ResultFactory.FromXmlSyntaxError(syntaxException);
            }
            catch (Exception exception)
            {
                return ResultFactory.FromException(exception);
            }

            InstrumentFormulaObject instrumentFormula = serializer.InstrumentFormulaObject;
            Errors errors = new Errors();
            errors.AddErrors(new InstrumentFormulaObjectValidator(instrumentFormula, true).Errors);
            foreach (OutputFieldFormulaObject outputField in instrumentFormula.OutputFieldFormulaObjects)
            {
                errors.AddErrors(new OutputFieldFormulaObjectValidator(outputField).Errors);
                errors.AddErrors(ResultFactory.ValidateFormula(outputField.FormulaObject));
            }
            if (errors.HasErrors)
            {
                return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
            }

            List<ImportedFormula> imported = new List<ImportedFormula>();
            ResultFactory.ImportFormulas<OutputFieldFormulaObject>(instrumentFormula.UnitOfWork, imported,
                instrumentFormula.OutputFieldFormulaObjects, o => o.FormulaObject, (o, f) => o.FormulaObject = f);
            instrumentFormula.UnitOfWork.CommitChanges();
            imported.Add(new ImportedFormula(MessageType.Info, "Instrument formula imported into database"));
            return EitherFactory.Right<Errors, IEnumerable<ImportedFormula>>(imported);
        }
    }

    /// <summary>
    /// The formula as the import reads it back: the serializer's output inside one root element.
    /// </summary>
    public static string ToInstrumentFormulaXmlBulk(UserDataHolder userData, InstrumentFormulaObject instrumentFormula)
    {
        using (StringWriter stringWriter = new StringWriter())
        {
            using (XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter))
            {
                xmlWriter.WriteStartElement(RootElement);
                new InstrumentFormulaXml(userData, instrumentFormula).WriteXml(xmlWriter);
                xmlWriter.WriteEndElement();
            }
            return stringWriter.ToString();
        }
    }
}
