/*
 * Carries the errors for the imported data, keyed by integer row number, as one bindable property;
 * the dictionary is read-only here, so a change means assigning a whole new one through
 * SetProperty.
 */
using PortfolioManager.ImportTransaction.Core.TradeModel;
using PortfolioManager.UI.Window.ImportTransaction.Core;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using System.Collections.Generic;

namespace PortfolioManager.UI.Window.ImportTransaction {
    public class Page3Model : SimpleBindableObject {
        private IReadOnlyDictionary<int, Errors> errorsByRow;
        public IReadOnlyDictionary<int, Errors> ErrorsByRow {
            get => errorsByRow;
            set => SetProperty(ref errorsByRow, value, () => ErrorsByRow);
        }
    }
}
