/*
 * Hosts the CSV data template screen. The constructor creates a presenter with this window as its
 * view and the user session, then binds it as the DataContext. The presenter calls back into the
 * public methods, and each of them opens a child dialog through DialogLauncher.ShowDialogSafely.
 * Each call stores its arguments in a small private closure object and passes that object's
 * factory method, so the child window is only built when the launcher invokes the factory. Two Try
 * methods run save and open file dialogs limited to .csvtemplate files. IDispatcherHost exposes
 * this window's Dispatcher and Close to callers.
 */
namespace Views
{
    using PortfolioManager.DatabaseModel.ImportTransaction;
    using PortfolioManager.Presenter.CsvDataTemplate;
    using PortfolioManager.Util;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Markup;
    using System.Windows.Threading;

    [CommandName("CsvDataTemplates")]
    public sealed partial class CsvDataTemplatesWindow : TradingDialogs, IWindowFrame, IBindableView, IDispatcherHost, IComponentConnector
    {
        private readonly CsvDataTemplatesPresenter _presenter;

        public CsvDataTemplatesWindow(UserSession source)
        {
            // XAML is loaded first, then the presenter is created, and only then does it become
            // the DataContext, so bindings in the loaded markup resolve against the presenter.
            InitializeComponent();
            _presenter = new CsvDataTemplatesPresenter(this, source);
            DataContext = GetPresenter();
        }

        public CsvDataTemplatesPresenter GetPresenter()
        {
            return this._presenter;
        }

        /// <summary>
        /// The session and collection are copied into a TemplateClosure, whose factory later builds
        /// a CsvDataTemplateWindow from them; this window is passed to the launcher alongside the
        /// factory.
        /// </summary>
        public void OnCsvTemplatesAdded(UserSession owner, IObjectCollection<CsvDataTemplateObject> template)
        {
            var closure = new TemplateClosure();
            closure.Owner = owner;
            closure.Template = template;
            DialogLauncher.ShowDialogSafely(closure.CreateTemplateWindow, this);
        }

        /// <summary>
        /// Same pattern as OnCsvTemplatesAdded, but the factory builds an EditCsvDataTemplateWindow
        /// from the persistent template set.
        /// </summary>
        public void OnCsvTemplatesChanged(UserSession owner, IPersistentObjectSet<CsvDataTemplateObject> templates)
        {
            var closure = new ImportClosure();
            closure.Owner = owner;
            closure.Templates = templates;
            DialogLauncher.ShowDialogSafely(closure.CreateImportWindow, this);
        }

        public void ReportErrors(Errors errors)
        {
            var closure = new ErrorsClosure();
            closure.Errors = errors;
            DialogLauncher.ShowDialogSafely(closure.CreateErrorsWindow, this);
        }

        public void ProcessItems(IEnumerable<ImportedFormula> items)
        {
            var closure = new ItemsClosure();
            closure.Items = items;

            DialogLauncher.ShowDialogSafely(closure.CreateItemsWindow, this);
        }

        /// <summary>
        /// Despite its name, this shows a save dialog prefilled with the given file name; path is
        /// set to the chosen file on success and to null otherwise.
        /// </summary>
        public bool TryParseField(string title, string filename, out string path)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Title = title;
            dialog.Filter = "CSV Data Template|*.csvtemplate";
            dialog.FileName = filename;
            dialog.DefaultExt = ".csvtemplate";

            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancel.
            if (true == dialog.ShowDialog())
            {
                path = dialog.FileName;
                return true;
            }

            path = null;
            return false;
        }

        /// <summary>
        /// Open-file counterpart of TryParseField, with no preset file name; it returns false and a
        /// null path on cancel.
        /// </summary>
        public bool TryParseValue(string title, out string path)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Title = title;
            dialog.Filter = "CSV Data Template|*.csvtemplate";

            if (true == dialog.ShowDialog())
            {
                path = dialog.FileName;
                return true;
            }

            path = null;
            return false;
        }

        [DebuggerNonUserCode(),
         GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate CreateEventDelegate(Type delegateType, string handler)
        {
            // Binds the named handler method on this instance; Delegate.CreateDelegate throws if
            // no matching method exists.
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        /// <summary>
        /// Explicit implementation that forwards to the window's own Dispatcher property.
        /// </summary>
        Dispatcher IDispatcherHost.Dispatcher => Dispatcher;

        /// <summary>
        /// CloseWindow maps straight to Window.Close.
        /// </summary>
        void IDispatcherHost.CloseWindow()
        => Close();

        /// <summary>
        /// Holds the items until the launcher calls CreateItemsWindow, which then builds a
        /// StatusMessagesWindow over them.
        /// </summary>
        private sealed class ItemsClosure
        {
            public IEnumerable<ImportedFormula> Items;

            internal Window CreateItemsWindow()
            {
                var view = new StatusMessagesWindow(this.Items);
                return view;
            }
        }

        private sealed class ErrorsClosure
        {
            /// <summary>
            /// Stored by ReportErrors and read only when the factory runs.
            /// </summary>
            public PortfolioManager.Util.Errors Errors;

            internal Window CreateErrorsWindow()
            {
                var view = new ErrorsWindow(
                    this.Errors);
                return view;
            }
        }

        private sealed class ImportClosure
        {
            public UserSession Owner;
            public IPersistentObjectSet<CsvDataTemplateObject> Templates;

            internal Window CreateImportWindow() =>
            new EditCsvDataTemplateWindow(Owner, Templates);
        }

        private sealed class TemplateClosure
        {
            public UserSession Owner;
            public IObjectCollection<CsvDataTemplateObject> Template;

            internal Window CreateTemplateWindow() =>
            new CsvDataTemplateWindow(Owner, Template);
        }
    }
}
