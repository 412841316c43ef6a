using System;

/// <summary>
/// Report title item for fundamental data entries; only supplies the title text.
/// </summary>
public sealed class ReportTitleItem : IncomePayoutEditorBase<FundamentalDataEntry>
{
    #region Public Property/ies

    public override String Title
    {
        get { return ResourceStrings.Lookup(-467478681); }
    }

    #endregion Public Property/ies
}
