/*
 * Moves alert definitions to and from XML text. ImportAlert parses a fragment with an
 * AlertSerializer and validates the alert and both of its formulas. Only when no error was
 * collected does it import the condition and message formulas and refresh the session. Errors come
 * back on the Left side and import messages on the Right. ExportAlert serializes an alert under an
 * AlertObject element and returns the text.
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

#region Sealed, internal and private types

public sealed class SerializationHelper
{
    #region Public

    public static IEither<Errors, IEnumerable<ImportedFormula>> ImportAlert(TypeSafeObjectID<UserObject> usr,
                                                                            string routine)
    {
        // Blank or malformed text is answered by EmptyImport without reading any XML.
        if (!string.IsNullOrWhiteSpace(routine) && XmlHelper.IsWellFormed(routine))
        {
            // The text is read as an element fragment with DTD processing prohibited and no
            // resolver, so a DTD makes the read fail and no external resource is resolved.
            using (var textReader = new XmlTextReader(xmlFragment: routine,
                                                      fragType: XmlNodeType.Element,
                                                      context: null)
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null,
            })
            {
                // The holder is built for the given user, not in edit mode; its session supplies
                // the units of work and the final Refresh.
                var unitOfCalculation = new UserDataHolder(leadUser: usr,
                                                           editMode: false,
                                                           loadOnlyNeededForSmoothWorking: false);

                var reader = new AlertSerializer(uoc: unitOfCalculation);

                // XmlSyntaxException maps to FromXmlSyntaxError and any other read failure to FromException; in both cases
                // nothing is validated or stored.
                try
                {
                    reader.ReadXml(reader: textReader);
                }
                catch (XmlSyntaxException ex)
                {
                    return ResultFactory.FromXmlSyntaxError(ex);
                }
                catch (Exception ex)
                {
                    return ResultFactory.FromException(ex);
                }

                var alert = reader.AlertObject;
                // Validator errors and both formula checks are gathered into one collection, so
                // every problem is reported together rather than stopping at the first.
                var errors = new Errors();
                var validator = new AlertObjectValidator(dataObject: alert,
                                                         checkDuplicates: true);

                errors.AddErrors(validator.Errors);

                var test = ResultFactory.ValidateFormula(alert.ConditionFormulaObject);

                errors.AddErrors(test);

                test = ResultFactory.ValidateFormula(alert.MessageFormulaObject);

                errors.AddErrors(test);

                if (errors.HasErrors)
                {
                    return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
                }

                var resultMessages = new List<ImportedFormula>();

                // Each call gets its own unit of work from the session; the condition formula is
                // imported first, then the message formula, both appending messages to
                // resultMessages.
                ResultFactory.ImportFormulas<AlertObject>(unitOfCalculation.GetSession().CreateUnitOfWork(),
                                               resultMessages,
                                               SequenceExtensions.ToSingleEnumerable(alert),
                                               a => a.ConditionFormulaObject,
                                               (a, formula) => a.ConditionFormulaObject = formula);

                ResultFactory.ImportFormulas<AlertObject>(unitOfCalculation.GetSession().CreateUnitOfWork(),
                                               resultMessages,
                                               SequenceExtensions.ToSingleEnumerable(alert),
                                               a => a.MessageFormulaObject,
                                               (a, formula) => a.MessageFormulaObject = formula);

                unitOfCalculation.GetSession().Refresh();

                // The fixed Info message is appended last, after any messages the two imports
                // produced.
                var message = new ImportedFormula(messageType: MessageType.Info,
                                                  errorMessage: "Die Routine wurde gespeichert");

                resultMessages.Add(item: message);

                return EitherFactory.Right<Errors, IEnumerable<ImportedFormula>>(resultMessages);
            }
        }
        else
        {
            return ResultFactory.EmptyImport();
        }
    }

    /// <summary>
    /// Wraps the serializer's output in an AlertObject element, so the returned text is a single
    /// element.
    /// </summary>
    public static string ExportAlert(UserDataHolder unitOfCalculation,
                                     AlertObject alert)
    {
        // The inner XmlTextWriter is disposed before ToString runs, which flushes buffered output
        // into the StringWriter; reading earlier could return partial text.
        using (var textWriter = new StringWriter())
        {
            using (var xmlTextWriter = new XmlTextWriter(w: textWriter))
            {
                var alertObjectWriter = new AlertSerializer(uoc: unitOfCalculation,
                                                            alert: alert);

                xmlTextWriter.WriteStartElement(localName: "AlertObject");

                alertObjectWriter.WriteXml(xmlTextWriter);

                xmlTextWriter.WriteEndElement();
            }

            return textWriter.ToString();
        }
    }

    #endregion
}

#endregion
