using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using PortfolioManager.DatabaseModel;

namespace Views
{
    /// <summary>
    /// Account picker: the accounts to choose from and the chosen one. The import trade views add
    /// themselves as owners of its account list property, so one list binds through all of them.
    /// </summary>
    public class AccountLookUpView : UserControl
    {
        public static readonly DependencyProperty AccountObjectsOwner = DependencyProperty.Register("AccountObjects", typeof(IEnumerable<AccountObject>), typeof(AccountLookUpView));

        /// <summary>
        /// Binds two-way by default, so the picked account is written back to its source.
        /// </summary>
        public static readonly DependencyProperty SelectedAccountProperty = DependencyProperty.Register("SelectedAccount", typeof(AccountObject), typeof(AccountLookUpView), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IEnumerable<AccountObject> AccountObjects
        {
            get { return (IEnumerable<AccountObject>)GetValue(AccountObjectsOwner); }
            set { SetValue(AccountObjectsOwner, value); }
        }

        public AccountObject SelectedAccount
        {
            get { return (AccountObject)GetValue(SelectedAccountProperty); }
            set { SetValue(SelectedAccountProperty, value); }
        }
    }
}
