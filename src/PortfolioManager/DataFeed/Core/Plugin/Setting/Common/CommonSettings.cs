/*
 * Holds the settings shared by data feeds in one struct that the bindable properties read and
 * write, and supports undoing edits through IEditableObject. BeginEdit pushes a copy of the
 * current values onto a stack, EndEdit drops that copy to keep the edits, and CancelEdit restores
 * the copy and notifies bindings. RestoreSettings then applies the values to a DataFeedBase.
 */
using System.Collections.Generic;
using System.ComponentModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.DataFeed.Core.Plugin.Setting.Common
{
    public class CommonSettings : SimpleBindableObject, IEditableObject
    {
        /// <summary>
        /// Because every setting lives in one value-type struct, a whole set can be copied by plain
        /// assignment, which is how edit snapshots are taken and restored.
        /// </summary>
        private struct SettingsSnapshot
        {
            public PortfolioManager.Core.MarketInfo MarketInfo2;
            public bool DisableWhenMaxErrorsReached2;
            public int MaxErrors;
            public int MaxThreads;
            public int Priority2;
            public int UpdateIntervalInSeconds2;
            public bool IsManual2;
            public bool ThrottleRequests2;
            public int MaximumNumberOfRequests2;
            public int ThrottleTimeSpanInSeconds2;
        }


        /// <summary>
        /// Copies saved by BeginEdit, newest on top, so nested edits unwind in reverse order.
        /// </summary>
        private readonly Stack<SettingsSnapshot> _stackValue;

        private SettingsSnapshot _value;


        public CommonSettings()
        {
            _stackValue = new Stack<SettingsSnapshot>();

            // The defaults are 10 errors, 1 thread, priority 1, a 5-second update interval, and
            // throttling off with 1 request per 1-second span; MarketInfo stays at its type
            // default.
            _value = new SettingsSnapshot
            {
                DisableWhenMaxErrorsReached2 = false,
                MaxErrors = 10,
                MaxThreads = 1,
                Priority2 = 1,
                UpdateIntervalInSeconds2 = 5,
                IsManual2 = false,
                ThrottleRequests2 = false,
                MaximumNumberOfRequests2 = 1,
                ThrottleTimeSpanInSeconds2 = 1
            };
        }


        public bool DisableWhenMaxErrorsReached
        {
            get => _value.DisableWhenMaxErrorsReached2;
            // SetProperty receives a ref to the field inside _value, so it updates the live struct
            // in place rather than a copy.
            set => SetProperty(ref _value.DisableWhenMaxErrorsReached2, value, () => DisableWhenMaxErrorsReached);
        }

        public int MaxErrors
        {
            get => _value.MaxErrors;
            set => SetProperty(ref _value.MaxErrors, value, () => MaxErrors);
        }

        public int MaxThreads
        {
            get => _value.MaxThreads;
            set => SetProperty(ref _value.MaxThreads, value, () => MaxThreads);
        }

        public PortfolioManager.Core.MarketInfo MarketInfo
        {
            get => _value.MarketInfo2;
            set => SetProperty(ref _value.MarketInfo2, value, () => MarketInfo);
        }

        public int Priority
        {
            get => _value.Priority2;
            set => SetProperty(ref _value.Priority2, value, () => Priority);
        }

        public int UpdateIntervalInSeconds
        {
            get => _value.UpdateIntervalInSeconds2;
            set => SetProperty(ref _value.UpdateIntervalInSeconds2, value, () => UpdateIntervalInSeconds);
        }

        public bool IsManual
        {
            get => _value.IsManual2;
            set => SetProperty(ref _value.IsManual2, value, () => IsManual);
        }

        public bool ThrottleRequests
        {
            get => _value.ThrottleRequests2;
            set => SetProperty(ref _value.ThrottleRequests2, value, () => ThrottleRequests);
        }

        public int MaximumNumberOfRequests
        {
            get => _value.MaximumNumberOfRequests2;
            set => SetProperty(ref _value.MaximumNumberOfRequests2, value, () => MaximumNumberOfRequests);
        }

        public int ThrottleTimeSpanInSeconds
        {
            get => _value.ThrottleTimeSpanInSeconds2;
            set => SetProperty(ref _value.ThrottleTimeSpanInSeconds2, value, () => ThrottleTimeSpanInSeconds);
        }

        /// <summary>
        /// Copies the market, error-limit, thread, update-interval and throttling values onto the
        /// given feed, overwriting the values it already had.
        /// </summary>
        public void RestoreSettings(DataFeedBase dataFeed)
        {
            dataFeed.MarketInfo = MarketInfo;
            dataFeed.DisableWhenMaxErrorsReached = DisableWhenMaxErrorsReached;
            dataFeed.MaxErrors = MaxErrors;
            dataFeed.MaxThreads = MaxThreads;
            dataFeed.UpdateIntervalInSeconds = UpdateIntervalInSeconds;
            dataFeed.ThrottleRequests = ThrottleRequests;
            dataFeed.MaximumNumberOfRequests = MaximumNumberOfRequests;
            dataFeed.ThrottleTimeSpanInSeconds = ThrottleTimeSpanInSeconds;
        }

        #region IEditableObject interface implementation

        /// <summary>
        /// Each call must be matched by one EndEdit or CancelEdit. Push stores a copy of the
        /// struct, so later property changes leave the saved copy untouched.
        /// </summary>
        public void BeginEdit()
        {
            _stackValue.Push(_value);
        }

        public void EndEdit()
        {
            // Discards the saved copy and keeps the current values; on an empty stack, Pop throws
            // InvalidOperationException.
            _stackValue.Pop();
        }

        public void CancelEdit()
        {
            // Replaces all values with the last saved copy, then raises change notification with
            // an empty name, which by INotifyPropertyChanged convention tells bindings that every
            // property may have changed.
            _value = _stackValue.Pop();
            RaisePropertyChanged(string.Empty);
        }

        #endregion
    }
}
