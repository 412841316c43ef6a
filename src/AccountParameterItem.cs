/*
 * Formula parameter for an account that reads and writes its name and description as XML. Its
 * object comes either from a new unit of work on the holder's session or from the caller.
 * ParameterBaseObject, ReadXml and WriteXml all act on that one instance. ReadXml accepts only the
 * two element names WriteXml emits and throws a syntax error on any other.
 */
using System;
using System.Xml;
using PortfolioManager.DatabaseModel.Formula;

public sealed class AccountParameterItem : FormulaParameterBase
{
    private readonly AccountParameterObject _accountParameterObject;

    public AccountParameterItem(UserDataHolder userDataHolder) : base(userDataHolder)
    {
        _accountParameterObject = new AccountParameterObject(userDataHolder.GetSession().CreateUnitOfWork());
    }

    public AccountParameterItem(UserDataHolder userDataHolder, AccountParameterObject accountParameterObject) : base(userDataHolder)
    {
        _accountParameterObject = accountParameterObject;
    }

    public static Version SchemaVersion = new Version(1, 0);

    public AccountParameterObject AccountParameterObject
    {
        get { return _accountParameterObject; }
    }

    public override ParameterBaseObject ParameterBaseObject
    {
        get { return AccountParameterObject; }
    }

    public override void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        // An empty element is skipped, leaving the name and description unchanged.
        if (reader.IsEmptyElement)
        {
            reader.Skip();
            return;
        }

        ObjectXmlSerializer.ReadVersion(reader, SchemaVersion);
        reader.ReadStartElement();
        // Elements may come in any order, and a repeated element overwrites the earlier value.
        while (reader.IsStartElement())
        {
            var name = reader.Name;
            if (name == ResourceStrings.Lookup(-467430428))
            {
                AccountParameterObject.Name = reader.ReadElementContentAsString();
            }
            else if (name == ResourceStrings.Lookup(-467417051))
            {
                AccountParameterObject.Description = reader.ReadElementContentAsString();
            }
            else
            {
                throw XmlHelper.CreateSyntaxError(reader);
            }
        }

        reader.ReadEndElement();
    }

    public override void WriteXml(XmlWriter writer)
    {
        // The attribute has to be written before the child elements, because attributes can only
        // follow an open start tag.
        writer.WriteAttributeString(ResourceStrings.Lookup(-467404714), SchemaVersion.ToString());
        writer.WriteElementString(ResourceStrings.Lookup(-467430428), AccountParameterObject.Name);
        writer.WriteElementString(ResourceStrings.Lookup(-467417051), AccountParameterObject.Description);
    }
}
