/*
 * Hosts an account picker inside the forex trade import popup and exposes two dependency
 * properties for it: the list of accounts to choose from and the account currently chosen. The
 * list is only read from its source, while the chosen account flows back to whatever is bound to
 * it.
 */
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;

namespace Views
{
    public partial class ImportOpenForexTradePopupControl : ObservableViewBase
    {
        public ImportOpenForexTradePopupControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered without metadata, so the default is null and bindings are one-way unless set
        /// otherwise; ImportOpenForexTradeView shares this same property through AddOwner.
        /// </summary>
        public static readonly System.Windows.DependencyProperty AccountObjectsProperty =
            System.Windows.DependencyProperty.Register("AccountObjects", typeof(IEnumerable<AccountObject>),
                typeof(ImportOpenForexTradePopupControl));

        public IEnumerable<AccountObject> AccountObjects
        {
            get => (IEnumerable<AccountObject>)GetValue(AccountObjectsProperty);
            set => SetValue(AccountObjectsProperty, value);
        }

        /// <summary>
        /// BindsTwoWayByDefault lets a plain binding write the user's choice back to its source
        /// without an explicit Mode; the null default means nothing is selected until a value
        /// arrives.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedAccountObjectProperty =
            System.Windows.DependencyProperty.Register("SelectedAccountObject", typeof(AccountObject),
                typeof(ImportOpenForexTradePopupControl), new System.Windows.FrameworkPropertyMetadata(null,
                    System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public AccountObject SelectedAccountObject
        {
            get => (AccountObject)GetValue(SelectedAccountObjectProperty);
            set => SetValue(SelectedAccountObjectProperty, value);
        }
    }
}
