// Stands in for DevExpress.Xpf.Printing.PrintableControlLink: a link that prints a control (the
// program passes a grid's TableView). The stand-in keeps the control and prints nothing.
namespace DevExpress.Xpf.Printing
{
    public class PrintableControlLink : LinkBase
    {
        public PrintableControlLink(object printableControl)
        {
            PrintableControl = printableControl;
        }

        /// <summary>The control this link prints.</summary>
        public object PrintableControl { get; }
    }
}
