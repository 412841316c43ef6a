namespace Views
{
    using PortfolioManager.Common;
    using PortfolioManager.Presenter.Mvp;
    using PortfolioManager.UI.Shared.Mvp;
    using System.Windows;
    using System.Windows.Media;

    #line hidden

    public sealed class AbbreviatedLongTextBox : ObservableViewBase, System.Windows.Markup.IComponentConnector
    {
        private ShortNumberTypeConverter converter;
        private bool contentLoaded;

        public AbbreviatedLongTextBox()
        {
            this.converter = new ShortNumberTypeConverter(ResourceStrings.Lookup(-467413745));
            this.InitializeComponent();
        }

        public static readonly DependencyProperty BackgroundBrushProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467584356), typeof(Brush), typeof(AbbreviatedLongTextBox));
        public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467482738), typeof(System.Windows.TextAlignment), typeof(AbbreviatedLongTextBox), new PropertyMetadata(TextAlignment.Left));
        public static readonly DependencyProperty NullableLongValueProperty = DependencyProperty.Register(ResourceStrings.Lookup(-467584493), typeof(long?), typeof(AbbreviatedLongTextBox),
            new PropertyMetadata(ObservableViewBase.OnTradeChanged));

        public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> dependencyTree)
        {
            base.InitializePropertyDependencyTree(dependencyTree);

            this.PropertyChangeDependsOn(dependencyTree, () => this.AbbreviatedTextValue, () => this.NullableLongValue);
        }

        public Brush BackgroundBrush
        {
            get
            {
                return (Brush)this.GetValue(AbbreviatedLongTextBox.BackgroundBrushProperty);
            }
            set
            {
                this.SetValue(AbbreviatedLongTextBox.BackgroundBrushProperty, value);
            }
        }

        public System.Windows.TextAlignment TextAlignment
        {
            get
            {
                return (System.Windows.TextAlignment)this.GetValue(AbbreviatedLongTextBox.TextAlignmentProperty);
            }
            set
            {
                this.SetValue(AbbreviatedLongTextBox.TextAlignmentProperty, value);
            }
        }

        public long? NullableLongValue
        {
            get
            {
                return (long?)this.GetValue(AbbreviatedLongTextBox.NullableLongValueProperty);
            }
            set
            {
                this.SetValue(AbbreviatedLongTextBox.NullableLongValueProperty, value);
            }
        }

        public string AbbreviatedTextValue
        {
            get
            {
                return this.converter.ConvertToString(this.NullableLongValue);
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
            System.Uri resourceLocater = new System.Uri(ResourceStrings.Lookup(-467584453), System.UriKind.Relative);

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
