// Stands in for System.Web.Services.Description.SoapBindingUse: how a SOAP message is encoded.
namespace System.Web.Services.Description
{
    public enum SoapBindingUse
    {
        Default,
        Encoded,
        Literal
    }
}
