// Stands in for DevExpress.Xpf.Printing.CreateAreaEventArgs: the event data of SimpleLink's
// CreateDetail (which detail area, and the data the handler gives it).
using System;

namespace DevExpress.Xpf.Printing
{
    public class CreateAreaEventArgs : EventArgs
    {
        public CreateAreaEventArgs(int detailIndex)
        {
            DetailIndex = detailIndex;
        }

        public int DetailIndex { get; }

        public object Data { get; set; }
    }
}
