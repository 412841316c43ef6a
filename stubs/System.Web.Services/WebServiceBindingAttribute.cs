// Stands in for System.Web.Services.WebServiceBindingAttribute: names the SOAP binding a client
// proxy speaks. Only the members the program sets.
using System;

namespace System.Web.Services
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class WebServiceBindingAttribute : Attribute
    {
        public string Name { get; set; }

        public string Namespace { get; set; }
    }
}
