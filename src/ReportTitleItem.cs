using System;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

/// <summary>
/// Report title item for fundamental data entries; only supplies the title text.
/// </summary>
public sealed class ReportTitleItem : IncomePayoutEditorBase<FundamentalDataEntry>
{
    /// <summary>
    /// The payouts of one dividend (its distributions window), as EditTrustDistributionDistributions
    /// does for a trust distribution.
    /// </summary>
    public ReportTitleItem(FundamentalDataEntry view, UserSession session, TypeSafeObjectID<DividendObject> dividendId)
        : base(view, session, dividendId.ConvertTo<IncomeBaseObject>())
    {
    }

    #region Public Property/ies

    public override String Title
    {
        get { return ResourceStrings.Lookup(-467478681); }
    }

    #endregion Public Property/ies
}
