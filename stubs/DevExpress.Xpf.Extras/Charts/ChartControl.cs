// Stands in for DevExpress.Xpf.Charts.ChartControl: a chart that holds its diagram, series and axis
// settings and draws nothing. BeginInit/EndInit may nest; ShowPrintPreview opens an empty preview.
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : Control
    {
        int _initDepth;

        public static readonly DependencyProperty DiagramProperty =
            DependencyProperty.Register(nameof(Diagram), typeof(Diagram), typeof(ChartControl));

        public Diagram Diagram
        {
            get { return (Diagram)GetValue(DiagramProperty); }
            set { SetValue(DiagramProperty, value); }
        }

        /// <summary>Starts a batch of changes; calls may nest.</summary>
        public override void BeginInit()
        {
            if (_initDepth++ == 0)
            {
                base.BeginInit();
            }
        }

        /// <summary>Ends a batch of changes; the outermost call ends the batch.</summary>
        public override void EndInit()
        {
            if (_initDepth == 0)
            {
                return;
            }
            if (--_initDepth == 0)
            {
                base.EndInit();
            }
        }

        /// <summary>Shows a modal print preview of the chart, owned by the given window.</summary>
        public void ShowPrintPreview(Window owner, PrintSizeMode sizeMode)
        {
            var link = new PrintableControlLink(this);
            link.CreateDocument(false);
            link.ShowPrintPreviewDialog(owner);
        }
    }
}
