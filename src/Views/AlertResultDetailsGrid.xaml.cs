/*
 * Wraps a grid of alert results in a WPF control. The result list and the selected result are
 * dependency properties, so a hosting view can bind them. Bulk-update, column-fitting and printing
 * requests are passed through to the DevExpress grid and its table view.
 */
using System.Collections;
using System.Windows;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Interaction logic for Alert Result Details.
    /// </summary>
    public sealed partial class AlertResultsControl : ObservableViewBase
    {
        public AlertResultsControl()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty AlertResultObjectsProperty = DependencyProperty.Register(
            "AlertResultObjects", typeof(IEnumerable), typeof(AlertResultsControl));

        public IEnumerable AlertResultObjects
        {
            get { return (IEnumerable)this.GetValue(AlertResultObjectsProperty); }
            set { this.SetValue(AlertResultObjectsProperty, value); }
        }

        public static readonly DependencyProperty SelectedAlertResultObjectProperty = DependencyProperty.Register(
            "SelectedAlertResultObject", typeof(AlertResultObject), typeof(AlertResultsControl));

        public AlertResultObject SelectedAlertResultObject
        {
            get { return (AlertResultObject)this.GetValue(SelectedAlertResultObjectProperty); }
            set { this.SetValue(SelectedAlertResultObjectProperty, value); }
        }

        /// <summary>
        /// Must be paired with EndGridUpdate; between the two calls the grid defers refreshing
        /// while its data changes.
        /// </summary>
        public void BeginGridUpdate()
        {
            this.gridControl.BeginDataUpdate();
        }

        public void EndGridUpdate()
        {
            this.gridControl.EndDataUpdate();
        }

        public void BestFitGridColumns()
        {
            this.tableView.BestFitColumns();
        }

        /// <summary>
        /// The grid's view is cast to TableView, so a grid using another view type throws here; the
        /// print link is disposed once the preview dialog call returns.
        /// </summary>
        public void PrintGrid(System.Windows.Window parentWindow)
        {
            using (DevExpress.Xpf.Printing.LinkBase link = new DevExpress.Xpf.Printing.PrintableControlLink((DevExpress.Xpf.Grid.TableView)this.gridControl.View))
            {
                link.ShowPrintPreviewDialog(parentWindow);
            }
        }
    }
}
