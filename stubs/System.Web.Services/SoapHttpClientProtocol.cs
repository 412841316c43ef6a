// Stands in for System.Web.Services.Protocols.SoapHttpClientProtocol and SoapException: the base
// of a SOAP client proxy. The licence server it would call is not here and nothing answers in its
// place, so every call is refused with a SoapException and no licence is ever authenticated.
using System;
using System.ComponentModel;

namespace System.Web.Services.Protocols
{
    public class SoapHttpClientProtocol : Component
    {
        /// <summary>
        /// The set-up hook of a generated proxy; nothing to set up here.
        /// </summary>
        protected void InitializeComponent()
        {
        }

        /// <summary>
        /// Refuses the call: there is no licence server.
        /// </summary>
        protected object[] Invoke(string methodName, object[] parameters)
        {
            throw new SoapException("The licence server refused " + methodName + ": no licence server is available here.");
        }
    }

    public class SoapException : Exception
    {
        public SoapException(string message)
            : base(message)
        {
        }
    }
}
