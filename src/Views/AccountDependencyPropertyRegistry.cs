/*
 * Each instance of this subclass gets one BindingPreserver, built once in the static constructor
 * with AccountObjectsOwner and the selected-account property.
 */
using System.Windows;

namespace Views
{
	public sealed class AccountDependencyPropertyRegistry : AccountLookUpView
	{
		private static readonly BindingPreserver bindingPreserver;

		static AccountDependencyPropertyRegistry ()
		{
			bindingPreserver = new BindingPreserver (typeof (AccountDependencyPropertyRegistry),
				AccountLookUpView.AccountObjectsOwner,
				new DependencyProperty[] { AccountLookUpView.SelectedAccountProperty });
		}
	}
}
