/*
 * Ticker text editor control whose bindable properties carry the ticker to edit, a Style for its
 * text editor and a printing-mode flag; the code-behind holds no logic beyond loading its markup.
 */
using System.Windows;
using PortfolioManager.BusinessModel;

namespace Views
{
    public sealed partial class TickerTextEditor : ObservableViewBase
    {
        /// <summary>
        /// Defaults to false, so the editor is not in printing mode unless a consumer sets or binds
        /// this.
        /// </summary>
        public static readonly DependencyProperty IsPrintingModeProperty =
            DependencyProperty.Register(
                "IsPrintingMode",
                typeof(bool),
                typeof(TickerTextEditor),
                new PropertyMetadata(false));

        /// <summary>
        /// Registered without metadata, so TextEditStyle and TickerBase stay null until set or
        /// bound.
        /// </summary>
        public static readonly DependencyProperty TextEditStyleProperty = DependencyProperty.Register(
            "TextEditStyle",
            typeof(Style),
            typeof(TickerTextEditor));

        public static readonly DependencyProperty TickerBaseProperty = DependencyProperty.Register(
            "TickerBase",
            typeof(TickerBase),
            typeof(TickerTextEditor));

        public TickerTextEditor()
        {
            this.InitializeComponent();
        }

        public bool IsPrintingMode
        {
            get => (bool) this.GetValue(IsPrintingModeProperty);
            set => this.SetValue(IsPrintingModeProperty, value);
        }

        public Style TextEditStyle
        {
            get => (Style) this.GetValue(TextEditStyleProperty);
            set => this.SetValue(TextEditStyleProperty, value);
        }

        public TickerBase TickerBase
        {
            get => (TickerBase) this.GetValue(TickerBaseProperty);
            set => this.SetValue(TickerBaseProperty, value);
        }
    }
}
