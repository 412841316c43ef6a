using System;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

    /// <summary>
    /// Supplies only the localized title for this editor.
    /// </summary>
    public sealed class TradeExpenseTitle : IncomePayoutEditorBase<IIncomePayoutWindow>
    {
        /// <summary>
        /// The payouts of one Australian dividend (its distributions window), as
        /// EditTrustDistributionDistributions does for a trust distribution.
        /// </summary>
        public TradeExpenseTitle(IIncomePayoutWindow view, UserSession session, TypeSafeObjectID<AustralianDividendObject> australianDividendId)
            : base(view, session, australianDividendId.ConvertTo<IncomeBaseObject>())
        {
        }

        public override String Title
        {
            get
            {
                return ResourceStrings.Lookup(-467478594);
            }
        }
    }
