using PortfolioManager.BusinessModel;
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Views
{
    public sealed class MoneyOnTextBlock :
        ObservableViewBase, IComponentConnector
    {
        #region Fields

        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
            "TextAlignment",
            typeof(TextAlignment),
            typeof(MoneyOnTextBlock),
            new PropertyMetadata(TextAlignment.Left));

        public static readonly DependencyProperty CurrencyProperty = DependencyProperty.Register(
            "Currency",
            typeof(Currency),
            typeof(MoneyOnTextBlock));

        private bool contentLoaded;

        #endregion Fields

        #region Constructors

        public MoneyOnTextBlock()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        public TextAlignment TextAlignment
        {
            get
            {
                return (TextAlignment)GetValue(TextAlignmentProperty);
            }
            set
            {
                SetValue(TextAlignmentProperty, value);
            }
        }

        public Currency Currency
        {
            get
            {
                return (Currency)GetValue(CurrencyProperty);
            }
            set
            {
                SetValue(CurrencyProperty, value);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Portfolio Manager;component/dual/gridcelltemplates/moneyontextblock.xaml", System.UriKind.Relative);

            #line 1 "..\..\..\..\..\Dual\GridCellTemplates\MoneyOnTextBlock.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);

            #line default
            #line hidden
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }

        #endregion Methods
    }
}
