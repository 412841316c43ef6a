/*
 * Holds the defaults chosen on one step of the transaction import: which market object to use for
 * ordinary instruments and which for FX, plus a default instrument type, position type and
 * date-time format. It has no logic of its own. Each value sits in a private field and is written
 * only through its property setter, which hands the change to SetProperty inherited from
 * SimpleBindableObject.
 */
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.ImportTransaction.Core;
using PortfolioManager.Util.Binding;
using PortfolioManager.Util.DateTimeParse;

namespace PortfolioManager.UI.Window.ImportTransaction {
    public class Page2Model : SimpleBindableObject {
        private MarketObject selectedDefaultOrdinaryMarketObject;
        private MarketObject selectedDefaultFxMarketObject;
        private InstrumentType selectedDefaultInstrumentType;
        private PositionType selectedDefaultPositionType;
        private DateTimeFormat selectedDefaultDateTimeFormat;

        public MarketObject SelectedDefaultOrdinaryMarketObject {
            get => this.selectedDefaultOrdinaryMarketObject;
            // Each setter passes SetProperty the backing field by ref, the new value, and a lambda
            // that refers to the property itself rather than a string name; every property in this
            // class repeats that pattern.
            set => this.SetProperty(ref this.selectedDefaultOrdinaryMarketObject, value, () => SelectedDefaultOrdinaryMarketObject);
        }

        public MarketObject SelectedDefaultFxMarketObject {
            get => this.selectedDefaultFxMarketObject;

            set => this.SetProperty(ref this.selectedDefaultFxMarketObject, value, () => SelectedDefaultFxMarketObject);
        }

        public InstrumentType SelectedDefaultInstrumentType {
            get => this.selectedDefaultInstrumentType;

            set => this.SetProperty(ref this.selectedDefaultInstrumentType, value, () => SelectedDefaultInstrumentType);
        }


        public PositionType SelectedDefaultPositionType {
            get => this.selectedDefaultPositionType;

            set => this.SetProperty(ref this.selectedDefaultPositionType, value, () => SelectedDefaultPositionType);
        }

        public DateTimeFormat SelectedDefaultDateTimeFormat {
            get => this.selectedDefaultDateTimeFormat;

            set => this.SetProperty(ref this.selectedDefaultDateTimeFormat, value, () => SelectedDefaultDateTimeFormat);
        }
    }
}
