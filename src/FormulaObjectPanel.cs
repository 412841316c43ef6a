/*
 * Defines a formula editor panel built over a persistent set of formula objects, plus a holder for
 * a line chart's ticker quotes type.
 */
using PortfolioManager.Common;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.UI.ViewPanel.Chart.Line;

public sealed class FormulaObjectPanel : FormulaEditorBase<IFormulaEditWindow>
{
    private readonly IPersistentObjectSet<FormulaObject> formulaObjects;
    private readonly ModelChangeLogger<FormulaObject> changeLogger;

    public FormulaObjectPanel(IFormulaEditWindow document, UserSession session, IPersistentObjectSet<FormulaObject> objects)
        : base(document, session, objects.GetSession(), objects.Current())
    {
        formulaObjects = objects;
        // Runs after the base constructor, so Session and the include and parameter managers are
        // ready when the logger is built from the set's current object.
        changeLogger = FormulaListViewModel.CreateFormulaForUser(Session.UserObject, objects, objects.Current(), GetIncludeManager().GetObjects(), GetParameterManager().GetParameters());
    }

    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467477192);
        }
    }
}

public sealed class TickerQuotesSource
{
    private readonly TickerQuotesType tickerQuotesType;

    public TickerQuotesSource(LineChartViewPanelModel model)
    {
        // Read once here; later changes to the model's property are not seen.
        tickerQuotesType = model.TickerQuotesType;
    }

    public TickerQuotesType GetTickerQuotesType()
    {
        return tickerQuotesType;
    }
}
