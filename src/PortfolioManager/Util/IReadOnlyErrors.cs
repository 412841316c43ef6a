/*
 * Exposes errors grouped by category for reading only, and raises property-change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PortfolioManager.Util {

    /// <summary>
    /// Interface class for read only errors.
    /// </summary>
    public interface IReadOnlyErrors : INotifyPropertyChanged {

        bool HasErrors {
            get;
        }

        /// <summary>
        /// Each string category key maps to an observable, read-only collection of that category's
        /// error results.
        /// </summary>
        IReadOnlyDictionary<string, ObservableReadOnlyCollection<ErrorResult>> ErrorsByCategory {
            get;
        }

        string ErrorMessage {
            get;
        }
    }
}
