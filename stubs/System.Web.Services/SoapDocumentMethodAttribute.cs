// Stands in for System.Web.Services.Protocols.SoapDocumentMethodAttribute and SoapParameterStyle:
// the SOAP action and message shape of one method of a client proxy. Only the members the program
// sets.
using System;
using System.Web.Services.Description;

namespace System.Web.Services.Protocols
{
    public enum SoapParameterStyle
    {
        Default,
        Bare,
        Wrapped
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SoapDocumentMethodAttribute : Attribute
    {
        public SoapDocumentMethodAttribute(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public string RequestNamespace { get; set; }

        public string ResponseNamespace { get; set; }

        public SoapBindingUse Use { get; set; }

        public SoapParameterStyle ParameterStyle { get; set; }
    }
}
