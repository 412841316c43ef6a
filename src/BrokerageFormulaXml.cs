/*
 * Imports a brokerage formula from an XML string for a user, and writes one back out to XML.
 * Import parses the text into objects through the serializer and then checks the formula, each
 * trade expense, each expense's formula and, where flagged, its currency. Any error returns Left
 * with every collected error. Otherwise it stores formulas and currencies, refreshes the session
 * and returns Right with the import messages. Blank or ill-formed text gets the empty-import
 * result without being parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Validation.Validator.DatabaseModel;

public sealed class BrokerageFormulaXml
{
	public static IEither<Errors, IEnumerable<ImportedFormula>> ImportBrokerageFormula(TypeSafeObjectID<UserObject> userId, string xml)
	{
		UserDataHolder userData;
		BrokerageFormulaSerializer serializer;
		// Whitespace-only or ill-formed text never reaches the reader, so parsing below only runs
		// on text that has already passed the well-formedness check.
		if (!string.IsNullOrWhiteSpace(xml) && XmlHelper.IsWellFormed(xml))
		{
			// With XmlNodeType.Element, XmlTextReader treats the string as an element fragment,
			// not as a full document.
			XmlReader reader = new XmlTextReader(xml, XmlNodeType.Element, (XmlParserContext)null) { XmlResolver = null };
			try
			{
				userData = new UserDataHolder(userId, false, false);
				serializer = new BrokerageFormulaSerializer(userData);
				// A parse failure returns before any validation; the finally block still disposes
				// the reader on these early returns.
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

				BrokerageFormulaObject brokerageFormula = serializer.BrokerageFormulaObject;

				// Every validator adds to one collection, so the caller gets all problems at once
				// rather than only the first.
				Errors errors = new Errors();
				BrokerageFormulaObjectValidator
				     formulaValidator = new BrokerageFormulaObjectValidator(brokerageFormula, true);

				errors.AddErrors(formulaValidator.Errors);
				foreach (TradeExpenseFormulaObject tradeExpense in brokerageFormula.TradeExpenseFormulaObjects)
				{
					// Each expense validator gets the whole expense list as well as the one
					// expense.
					TradeExpenseFormulaObjectValidator tradeExpenseValidator =
						new TradeExpenseFormulaObjectValidator(brokerageFormula.TradeExpenseFormulaObjects, tradeExpense);

					errors.AddErrors(tradeExpenseValidator.Errors);

					Errors formulaErrors = ResultFactory.ValidateFormula(tradeExpense.FormulaObject);
					errors.AddErrors(formulaErrors);

					// Currency is checked only when the expense is flagged as using a different
					// currency; the same filter picks which currencies are imported below.
					if (tradeExpense.IsCurrencyDifferent)
					{
						CurrencyObjectValidator currencyValidator =
							new CurrencyObjectValidator(tradeExpense.CurrencyObject, false);

						errors.AddErrors(currencyValidator.Errors);
					}
				}

				// Nothing is imported if any validation failed.
				if (errors.HasErrors)
				{
					return EitherFactory.Left<Errors, IEnumerable<ImportedFormula>>(errors);
				}

				List<ImportedFormula> imported = new List<ImportedFormula>();
				// Formulas and currencies each use their own unit of work. Both calls append to
				// the same message list. The getter and setter lambdas let the helper read and
				// replace each expense's formula or currency.
				ResultFactory.ImportFormulas<TradeExpenseFormulaObject>(userData.GetSession().CreateUnitOfWork(), imported,
					brokerageFormula.TradeExpenseFormulaObjects, l => l.FormulaObject, (l, f) => l.FormulaObject = f);

				ResultFactory.ImportCurrencies<TradeExpenseFormulaObject>(userData.GetSession().CreateUnitOfWork(), imported,
					brokerageFormula.TradeExpenseFormulaObjects.Where(oid => oid.IsCurrencyDifferent),
					l => l.CurrencyObject, (l, c) => l.CurrencyObject = c);

				// The refresh runs only after both imports.
				userData.GetSession().Refresh();

				// Added last, so this info message always ends the list returned on success.
				ImportedFormula message = new ImportedFormula(MessageType.Info, "Formula object imported into database");
				imported.Add(message);

				return EitherFactory.Right<Errors, IEnumerable<ImportedFormula>>(imported);
			}
			finally
			{
				reader.Dispose();
			}
		}
		else
		{
			return ResultFactory.EmptyImport();
		}
	}

	public static string SerializeBrokerageFormula(UserDataHolder userData, BrokerageFormulaObject brokerageFormula)
	{
		XmlTextWriter xmlWriter;
		using (StringWriter stringWriter = new StringWriter())
		{
			using (xmlWriter = new XmlTextWriter(stringWriter))
			{
				BrokerageFormulaSerializer serializer = new BrokerageFormulaSerializer(userData, brokerageFormula);

				// The serializer writes only the content, so the root element is opened and closed
				// here around it.
				xmlWriter.WriteStartElement("BrokerageFormulaObject");
				serializer.WriteXml(xmlWriter);
				xmlWriter.WriteEndElement();
			}

			// Read after the XmlTextWriter's using block has disposed it, so its buffered output
			// is already flushed into the StringWriter.
			return stringWriter.ToString();
		}
	}
}
