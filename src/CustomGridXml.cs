/*
 * Imports a custom grid from an XML string and exports one back to XML, both through
 * CustomGridObjectXmlSerializer. Import first parses the text. It then validates the grid, every
 * column and each column's formula. Only when no errors were collected does it write formula
 * results through a new unit of work, refresh the session and return the messages with a closing
 * info entry. Export wraps the serializer's output in one outer element and returns the text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class CustomGridXml {
    public static IEither<Errors, IEnumerable<ImportedFormula>> ImportFromXml(TypeSafeObjectID<UserObject> userId, string xml) {
        if (!string.IsNullOrWhiteSpace(xml)) {
            if (XmlHelper.IsWellFormed(xml)) {
                // The text is read as an element fragment. A document type declaration makes
                // reading throw instead of being processed, and with no resolver nothing external
                // is fetched.
                using (XmlReader reader = new XmlTextReader(xml, XmlNodeType.Element, null) {
                           DtdProcessing = DtdProcessing.Prohibit,
                           XmlResolver = null
                       }) {
                    UserDataHolder holder = new UserDataHolder(userId, false, false);
                    CustomGridObjectXmlSerializer serializer = new CustomGridObjectXmlSerializer(holder);
                    try {
                        serializer.ReadXml(reader);
                    } catch (XmlSyntaxException ex) {
                        return ResultFactory.FailedResultError(ex);
                    } catch (Exception ex) {
                        return ResultFactory.FailedResult(ex);
                    }

                    CustomGridObject gridObject = serializer.CustomGridObject;
                    // Errors from the grid, every column and every formula are gathered before the
                    // check, so the caller receives all problems at once rather than only the
                    // first.
                    Errors errors = new Errors();
                    CustomGridObjectValidator gridValidator = new CustomGridObjectValidator(gridObject, true);
                    errors.AddErrors(gridValidator.Errors);
                    foreach (CustomGridColumnObject column in gridObject.CustomGridColumnObjects) {
                        CustomGridColumnObjectValidator columnValidator =
                            new CustomGridColumnObjectValidator(gridObject.CustomGridColumnObjects, column);
                        errors.AddErrors(columnValidator.Errors);
                        Errors formulaErrors = ResultFactory.FormulaErrors(column.FormulaObject);
                        errors.AddErrors(formulaErrors);
                    }

                    if (errors.HasErrors) {
                        return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
                    }

                    List<ImportedFormula> messages = new List<ImportedFormula>();

                    // Reached only when no errors were found. The messages list is passed in
                    // before the closing info entry is added, and the two lambdas let the update
                    // read and replace each column's formula.
                    ResultFactory.UpdateFormulaResults<CustomGridColumnObject>(holder.GetSession().CreateUnitOfWork(),
                        messages,
                        gridObject.CustomGridColumnObjects,
                        key => key.FormulaObject,
                        (key, value) => key.FormulaObject = value);

                    holder.GetSession().Refresh();
                    ImportedFormula message = new ImportedFormula(MessageType.Info, ResourceStrings.Lookup(-467531925));
                    messages.Add(message);

                    return EitherFactory.Right<Errors, IEnumerable<ImportedFormula>>(messages);
                }
            }
        }

        return ResultFactory.InvalidArgumentErrorResult();
    }

    public static string ExportToXml(UserDataHolder holder, CustomGridObject gridObject) {
        using (StringWriter stringWriter = new StringWriter()) {
            using (XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter)) {
                CustomGridObjectXmlSerializer serializer = new CustomGridObjectXmlSerializer(holder, gridObject);
                xmlWriter.WriteStartElement(ResourceStrings.Lookup(-467418886));
                serializer.WriteXml(xmlWriter);
                xmlWriter.WriteEndElement();
            }

            // Read after the inner using has disposed the XmlTextWriter, which flushes its
            // buffered output into the StringWriter.
            string xml = stringWriter.ToString();
            return xml;
        }
    }
}
