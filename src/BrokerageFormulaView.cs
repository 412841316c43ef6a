/*
 * Builds an editor for one brokerage formula object. The static GetFormulaObject fetches that
 * object from the given collection with an empty key array, and the base constructor receives it
 * along with the collection's session. The constructor then keeps the collection and creates a
 * change-logging entry from the session's user object, the collection, the formula object and the
 * context's trades. The title comes from a resource string lookup.
 */
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.QuickWindow;
using PortfolioManager.UI.View;
using PortfolioManager.UI.ViewModel;
using PortfolioManager.UI.Window;
using PortfolioManager.Util;
using System;
using System.Linq;

public sealed class BrokerageFormulaView : EditorBase<EditorContext>
{
    readonly IObjectCollection<PortfolioManager.DatabaseModel.BrokerageFormulaObject> px_DBExchange;
    readonly ModelChangeLogger<PortfolioManager.DatabaseModel.BrokerageFormulaObject> vpr_DBExchangeViewModel;
    public BrokerageFormulaView(EditorContext wino, UserSession vdoctype, IObjectCollection<PortfolioManager.DatabaseModel.BrokerageFormulaObject> __DBExchange) : base(wino, vdoctype, __DBExchange.GetSession(), GetFormulaObject(__DBExchange))
    {
        px_DBExchange = __DBExchange;
        // This runs after the base constructor, so Session, BrokerageFormulaObject and
        // GetContext() are already set up from the arguments passed to base.
        vpr_DBExchangeViewModel = BrokerageFormulaCache.CreateFormulaEntry(Session.UserObject, __DBExchange, BrokerageFormulaObject, GetContext().GetTrades());
    }
    /// <summary>标题</summary>
    public override string Title
    {
        get
        {
            return ResourceStrings.Lookup(-467473861);
        }
    }

    static PortfolioManager.DatabaseModel.BrokerageFormulaObject GetFormulaObject(IObjectCollection<PortfolioManager.DatabaseModel.BrokerageFormulaObject> __DBExchange)
    {
        // No keys are given, so the collection's GetByKeys decides which single object comes back.
        return __DBExchange.GetByKeys<PortfolioManager.DatabaseModel.BrokerageFormulaObject>(Array.Empty<object>());
    }
}
