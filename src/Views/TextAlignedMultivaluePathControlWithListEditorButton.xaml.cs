namespace Views
{
    using PortfolioManager.Common;
    using PortfolioManager.Presenter.Mvp;
    using PortfolioManager.UI.Shared.Mvp;
    using System.Windows;
    using System.Windows.Media;

    #line hidden

    public sealed class AbbreviatedDoubleTextBox : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private ScaledValueConverter converter;
        private bool contentLoaded;

        public AbbreviatedDoubleTextBox()
        {
            this.converter = new ScaledValueConverter(ResourceStrings.Lookup(-467413745));

            this.InitializeComponent();
        }

        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467584356), typeof(Brush), typeof(AbbreviatedDoubleTextBox));
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(System.Windows.TextAlignment), typeof(AbbreviatedDoubleTextBox), new PropertyMetadata(TextAlignment.Left));
        public static readonly DependencyProperty NullableDoubleValueProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467584346), typeof(double?), typeof(AbbreviatedDoubleTextBox),
            new PropertyMetadata(ObservableViewBase.OnTradeChanged));

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
        {
            base.InitializePropertyDependencyTree(dependencyTree);

            this.PropertyChangeDependsOn(dependencyTree, () => this.AbbreviatedTextValue, () => this.NullableDoubleValue);
        }

        public Brush BackgroundBrush
        {
            get
            {
                return (Brush)this.GetValue(AbbreviatedDoubleTextBox.BackgroundBrushProperty);
            }
            set
            {
                this.SetValue(AbbreviatedDoubleTextBox.BackgroundBrushProperty, value);
            }
        }

        public System.Windows.TextAlignment TextAlignment
        {
            get
            {
                return (System.Windows.TextAlignment)this.GetValue(AbbreviatedDoubleTextBox.TextAlignmentProperty);
            }
            set
            {
                this.SetValue(AbbreviatedDoubleTextBox.TextAlignmentProperty, value);
            }
        }

        public double? NullableDoubleValue
        {
            get
            {
                return (double?)this.GetValue(AbbreviatedDoubleTextBox.NullableDoubleValueProperty);
            }
            set
            {
                this.SetValue(AbbreviatedDoubleTextBox.NullableDoubleValueProperty, value);
            }
        }

        public string AbbreviatedTextValue
        {
            get
            {
                return this.converter.ConvertToString(this.NullableDoubleValue);
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (this.contentLoaded)
            {
                return;
            }
            this.contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467584436), System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            this.contentLoaded = true;
        }
    }
}
