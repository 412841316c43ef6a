namespace Views
{
    using System.Windows;

    /// <summary>
    /// Currency object picker that keeps the bindings of its currency properties.
    /// </summary>
    public sealed class ClassPropertyRegistry : CurrencyObjectPicker
    {
        #region Fields

        /// <summary>
        /// Keeps the bindings of the currency properties.
        /// </summary>
        private static readonly BindingPreserver bindingPreserver;

        #endregion

        #region Methods

        #region Constructor

        /// <summary>
        /// A static constructor runs once per type before first use, so one BindingPreserver covers
        /// all instances for CurrencyObjects and SelectedCurrencyObject.
        /// </summary>
        static ClassPropertyRegistry()
        {
            bindingPreserver = new BindingPreserver(
                typeof(ClassPropertyRegistry),
                CurrencyObjectPicker.CurrencyObjectsProperty,
                new DependencyProperty[] { CurrencyObjectPicker.SelectedCurrencyObjectProperty });
        }
        #endregion

        #endregion
    }
}
