namespace Views
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;

    // Formulas
    [ViewName("Formulas")]
    public sealed class FormulasWindow : TradingDialogs, IFormulaListener, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector
    {
        private readonly PortfolioManager.Presenter.Formula.FormulasPresenter presenter;
        internal System.Windows.Controls.TreeView formulaTree;
        private bool contentLoaded;

        public FormulasWindow(UserSession session)
        {
            InitializeComponent();
            presenter = new PortfolioManager.Presenter.Formula.FormulasPresenter(this, session);
            this.DataContext = GetPresenter();
        }

        public PortfolioManager.Presenter.Formula.FormulasPresenter GetPresenter()
        {
            return this.presenter;
        }

        public void ShowFormulaEditor(UserSession session, IPersistentObjectSet<PortfolioManager.DatabaseModel.Formula.FormulaObject> formulas)
        {
            var launcher = new WindowLauncher { Context = session, Formulas = formulas };
            DialogLauncher.ShowDialogSafely(launcher.CreateWindow, this);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467539224), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate CreateEventDelegate(System.Type delegateType, string handler)
        {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                this.formulaTree = ((System.Windows.Controls.TreeView)(target));
                this.formulaTree.SelectedItemChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>((object _, System.Windows.RoutedPropertyChangedEventArgs<object> _2) => {
                    GetPresenter().SelectedFormulaObject = this.formulaTree.SelectedItem as PortfolioManager.DatabaseModel.Formula.FormulaObject;
                });
                return;
            }
            this.contentLoaded = true;
        }

        System.Windows.Threading.Dispatcher IView.Dispatcher
        {
            get
            {
                return this.Dispatcher;
            }
        }

        void IView.Refresh()
        {
            this.Close();
        }

        private sealed class WindowLauncher
        {
            public UserSession Context;
            public IPersistentObjectSet<PortfolioManager.DatabaseModel.Formula.FormulaObject> Formulas;

            internal System.Windows.Window CreateWindow()
            {
                return new FormulaEditWindow(Context, Formulas);
            }
        }
    }

    public sealed class AccountLabel : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private bool contentLoaded;

        public AccountLabel()
        {
            this.InitializeComponent();
        }

        public static readonly System.Windows.DependencyProperty TextAlignmentProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(System.Windows.TextAlignment), typeof(AccountLabel), new System.Windows.PropertyMetadata(System.Windows.TextAlignment.Left));
        public static readonly System.Windows.DependencyProperty AccountProperty = System.Windows.DependencyProperty.Register(ResourceStrings.Lookup(-467427368), typeof(PortfolioManager.BusinessModel.Account), typeof(AccountLabel));

        public System.Windows.TextAlignment TextAlignment
        {
            get
            {
                return ((System.Windows.TextAlignment)(this.GetValue(AccountLabel.TextAlignmentProperty)));
            }
            set
            {
                this.SetValue(AccountLabel.TextAlignmentProperty, value);
            }
        }

        public PortfolioManager.BusinessModel.Account Account
        {
            get
            {
                return ((PortfolioManager.BusinessModel.Account)(this.GetValue(AccountLabel.AccountProperty)));
            }
            set
            {
                this.SetValue(AccountLabel.AccountProperty, value);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467584120), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }
    }

    /// <summary>
    /// The rest of ActionButtonsView is its XAML (ActionButtonsView.xaml) and ActionButtonsView.xaml.cs;
    /// the members the XAML build generates (fields, InitializeComponent, Connect) are not repeated here.
    /// </summary>
    public sealed partial class ActionButtonsView : ObservableViewBase
    {
    }
}
