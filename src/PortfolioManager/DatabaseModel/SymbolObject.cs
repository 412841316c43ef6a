/*
 * Persists a ticker symbol as a database row that can belong to a watch list and to a market. Both
 * links are two-way XPO associations, whose other ends are matched by the shared association
 * names. Each setter goes through SetPropertyValue so the session records the change, and the
 * symbol text column is indexed and limited to 32 characters.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
  public class SymbolObject : ModelObjectBase
  {
    public SymbolObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();
    }

    [NonPersistent]
    public TypeSafeObjectID<SymbolObject> TypeSafeSymbolObjectID
    {
      // Converted from this object on first read and cached in the field, so later reads return
      // the same instance.
      get { return m_TypeSafeSymbolObjectID ?? (m_TypeSafeSymbolObjectID = this); }
    }

    [Association("WatchListObject-SymbolObjects")]
    public WatchListObject WatchListObject
    {
      get { return m_WatchListObject; }
      set
      {
        string propertyName = "WatchListObject";
        SetPropertyValue(propertyName, ref m_WatchListObject, value);
      }
    }

    [Association("MarketObject-SymbolObjects")]
    public MarketObject MarketObject
    {
      get { return m_MarketObject; }
      set
      {
        string propName = "MarketObject";
        SetPropertyValue(propName, ref m_MarketObject, value);
      }
    }

    [Indexed]
    [ValueConverter(typeof(StringValueConverter))]
    [Size(32)]
    public string TickerSymbol
    {
      get { return m_TickerSymbol; }
      set
      {
        string propertyName = "TickerSymbol";
        SetPropertyValue(propertyName, ref m_TickerSymbol, value);
      }
    }
    
    private TypeSafeObjectID<SymbolObject> m_TypeSafeSymbolObjectID;
    private WatchListObject m_WatchListObject;
    private MarketObject m_MarketObject;
    private string m_TickerSymbol;
  }
}
