/*
 * Holds the choices for where imported trades are booked: an account, a set of trade groups, a
 * brokerage formula and a strategy for assigning closing trades. The constructor fills in two
 * starting values before any caller can touch the model, and every later change passes through
 * SetProperty from SimpleBindableObject.
 */
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.ImportTransaction.Core;
using PortfolioManager.Util.Binding;
using PortfolioManager.Core;

namespace PortfolioManager.UI.Window.ImportTransaction {
    public class Page5Model : SimpleBindableObject {
        private AccountObject selectedAccountObject;
        private IList<TradeGroupObject> selectedTradeGroupObjects;
        private BrokerageFormulaObject selectedBrokerageFormulaObject;
        private CloseTradeAssignmentStrategyType selectedCloseTradeAssignmentStrategyType;

        public Page5Model() {
            // Starts as an empty ResultList so readers get a list rather than null, until the
            // setter replaces it; the setter accepts any IList, including null.
            this.selectedTradeGroupObjects = new ResultList<TradeGroupObject>();
            // Seeded once from the user's portfolio management settings when the model is built;
            // this class reads the store nowhere else, so later changes to the settings do not
            // reach an existing instance.
            this.selectedCloseTradeAssignmentStrategyType = AppSettingsStore.Instance.UserPortfolioManagementSettings.CloseTradeAssignmentStrategyType;
        }

        public AccountObject SelectedAccountObject {
            get {
                return this.selectedAccountObject;
            }

            set {
                this.SetProperty(ref this.selectedAccountObject, value, () => SelectedAccountObject);
            }
        }

        public IList<TradeGroupObject> SelectedTradeGroupObjects {
            get {
                return this.selectedTradeGroupObjects;
            }

            set {
                this.SetProperty(ref this.selectedTradeGroupObjects, value, () => SelectedTradeGroupObjects);
            }
        }


        public BrokerageFormulaObject SelectedBrokerageFormulaObject {
            get {
                return this.selectedBrokerageFormulaObject;
            }

            set {
                this.SetProperty(ref this.selectedBrokerageFormulaObject, value, () => SelectedBrokerageFormulaObject);
            }
        }

        public CloseTradeAssignmentStrategyType SelectedCloseTradeAssignmentStrategyType {
            get => this.selectedCloseTradeAssignmentStrategyType;

            set => this.SetProperty(ref this.selectedCloseTradeAssignmentStrategyType, value, () => SelectedCloseTradeAssignmentStrategyType);
        }
    }
}
