using PortfolioManager.DatabaseModel.ImportTransaction;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Views
{
    public partial class CsvViewer : ObservableViewBase, IComponentConnector
    {
        /// <summary>
        /// The CSV template data objects property
        /// </summary>
        public static readonly DependencyProperty CsvDataTemplateObjectsProperty = DependencyProperty.Register(nameof(CsvDataTemplateObjects), typeof(IEnumerable<CsvDataTemplateObject>), typeof(CsvViewer));
        /// <summary>
        /// The selected CSV template data object property
        /// </summary>
        public static readonly DependencyProperty SelectedCsvTemplateDataObjectProperty = DependencyProperty.Register(nameof(SelectedCsvDataTemplateObject), typeof(CsvDataTemplateObject), typeof(CsvViewer), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        /// <summary>
        /// Initializes a new instance of the <see cref="CsvViewer"/> class.
        /// </summary>
        public CsvViewer()
        {
            // Both properties are dependency properties, so the host supplies the template list
            // and selection through bindings rather than through code.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the CSV data objects.
        /// </summary>
        /// <value>
        /// The CSV data objects.
        /// </value>
        public IEnumerable<CsvDataTemplateObject> CsvDataTemplateObjects { get => (IEnumerable<CsvDataTemplateObject>)GetValue(CsvDataTemplateObjectsProperty); set => SetValue(CsvDataTemplateObjectsProperty, value); }
        /// <summary>
        /// Gets or sets the selected CSV data object.
        /// </summary>
        /// <value>
        /// The selected CSV data object.
        /// </value>
        public CsvDataTemplateObject SelectedCsvDataTemplateObject { get => (CsvDataTemplateObject)GetValue(SelectedCsvTemplateDataObjectProperty); set => SetValue(SelectedCsvTemplateDataObjectProperty, value); }
    }
}
