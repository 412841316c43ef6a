using System;

    /// <summary>
    /// Supplies only the localized title for this editor.
    /// </summary>
    public sealed class TradeExpenseTitle : IncomePayoutEditorBase<IComponentConnector2>
    {
        public override String Title
        {
            get
            {
                return ResourceStrings.Lookup(-467478594);
            }
        }
    }
