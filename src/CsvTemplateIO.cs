using System;
using System.Collections.Generic;
using System.IO;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel.ImportTransaction;

public sealed class CsvTemplateIO
{
    public static IEither<Errors, IEnumerable<ImportedFormula>> ImportCsvTemplate(TypeSafeObjectID<UserObject> userID,
        string substituteString)
    {
        // Blank or malformed XML goes straight to the invalid result without building a reader.
        if (!string.IsNullOrWhiteSpace(substituteString) &&
            XmlHelper.IsWellFormed(substituteString))
        {
            var stream = new System.Xml.XmlTextReader(
                substituteString,
                System.Xml.XmlNodeType.Element,
                context: null);
            // DTDs are prohibited and no resolver is set, so the XML cannot pull in external
            // entities.
            stream.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
            stream.XmlResolver = null;

            try
            {
                var userDataHolder = new UserDataHolder(userID, false, false);
                var deserializer = new CsvDataTemplateSerializer(userDataHolder);
                try
                {
                    // A syntax failure and any other read failure are reported as different
                    // results instead of thrown.
                    deserializer.ReadXml(stream);
                }
                catch (System.Security.XmlSyntaxException exception)
                {
                    return ResultFactory.FailedResultError(exception);
                }
                catch (Exception exception)
                {
                    return ResultFactory.FailedResult(exception);
                }

                var serializableObject = deserializer.CsvDataTemplateObject;

                var errors = new Errors();

                var validator = new CsvDataTemplateObjectValidator(serializableObject,
                    checkForUniqueness: true);

                errors.AddErrors(validator.Errors);

                // Each column is checked against the full column list, so rules that compare
                // columns with each other see them all.
                foreach (var csvDataColumnObject in serializableObject.CsvDataColumnObjects)
                {
                    var csvDataColumnValidator =
                        new CsvDataColumnObjectValidator(serializableObject.CsvDataColumnObjects,
                            csvDataColumnObject);

                    errors.AddErrors(csvDataColumnValidator.Errors);
                }

                // Any error from the template or its columns rejects the whole import, and nothing
                // is refreshed.
                if (errors.HasErrors)
                {
                    return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
                }

                var messageCollections = new List<ImportedFormula>();

                // Refreshes the session only after validation passes, so the new data shows up.
                userDataHolder.GetSession().Refresh();

                var messageCollection =
                    new ImportedFormula(MessageType.Info, ResourceStrings.Lookup(-467531925));
                
                messageCollections.Add(messageCollection);

                return EitherFactory.Right<Errors, IEnumerable<ImportedFormula>>(messageCollections);
            }
            finally
            {
                stream.Dispose();
            }
        }
        
        return ResultFactory.InvalidArgumentErrorResult();
    }

    /// <summary>
    /// The serializer's output is wrapped in one named root element.
    /// </summary>
    public static string ExportCsvTemplate(UserDataHolder userDataHolder, CsvDataTemplateObject serializableDataTemplateObject)
    {
        using (var stringWriter = new System.IO.StringWriter())
        {
            using (var textWriter = new System.Xml.XmlTextWriter(stringWriter))
            {
                var serializer = new CsvDataTemplateSerializer(userDataHolder,
                    serializableDataTemplateObject);

                textWriter.WriteStartElement(ResourceStrings.Lookup(-467519300));

                serializer.WriteXml(textWriter);

                textWriter.WriteEndElement();
            }

            // Read after the XML writer is disposed, so its buffered output has been flushed into
            // the string.
            var returnValue = stringWriter.ToString();

            return returnValue;
        }
    }
}
