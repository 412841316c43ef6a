/*
 * Adapts a database custom-grid record to IPluginInfo. Name and Description read straight through
 * to the record. CreateJobFactory returns a deferred factory that picks a grid panel by the
 * record's target type, building each panel with the same panel manager, session and typed record
 * ID.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DatabaseModel = PortfolioManager.DatabaseModel;

public sealed class CustomGridItemModel : IPluginInfo
{
    private readonly DatabaseModel.CustomGridObject _Model;


    public CustomGridItemModel(DatabaseModel.CustomGridObject model)
    {
        _Model = model;
    }

    #region Properties
    public string Name { get { return _Model.Name; } }

    public string Description { get { return _Model.Description; } }

    #endregion

    #region Methods
    /// <summary>
    /// The switch runs each time the returned delegate is invoked, not when this method is called,
    /// so the target type is read at invocation time. An unmatched target type throws
    /// InvalidEnumException at that point, not here.
    /// </summary>
    public Func<IJobFactory> CreateJobFactory(DocumentPanelManager panelManager, UserSession session)
    {
        return () =>
        {
            switch (_Model.CustomGridTargetType)
            {
                case DatabaseModel.CustomGridTargetType.Trade:
                    return new TradeGridTarget(panelManager, session, _Model.TypeSafeCustomGridObjectID);

                case DatabaseModel.CustomGridTargetType.AustralianDividend:
                    return new AustralianDividendGridPanel(panelManager, session, this._Model.TypeSafeCustomGridObjectID);

                case DatabaseModel.CustomGridTargetType.Dividend:
                    return new DividendGridPanel(panelManager, session, this._Model.TypeSafeCustomGridObjectID);

                case DatabaseModel.CustomGridTargetType.TrustDistribution:
                    return new TrustDistributionGridPanel(panelManager, session, this._Model.TypeSafeCustomGridObjectID);

                case DatabaseModel.CustomGridTargetType.TradeExpense:
                    return new TradeExpenseGridTarget(panelManager, session, this._Model.TypeSafeCustomGridObjectID);
            }

            throw new InvalidEnumException(_Model.CustomGridTargetType, "CustomGridTargetType");
        };
    }
    #endregion



}
