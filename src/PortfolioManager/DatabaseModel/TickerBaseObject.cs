/*
 * Abstract persistent base for a tradeable security that stores the symbol, description, market
 * link and price statistics. It owns testing values, saved values and open and close trades, which
 * XPO deletes along with the ticker because they are aggregated. Subclasses supply the currency, a
 * data copy and the update logic. New objects get empty text fields in AfterConstruction, and
 * every setter routes through SetPropertyValue so changes are tracked. The static Fields object
 * builds criteria operands for queries over these properties.
 */
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
  [Indices("Symbol")]
  public abstract class TickerBaseObject : ModelObjectBase, IStockInfo, ITickerSummary
  {
    protected TickerBaseObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();

      // Empty string to avoid "PropertyPath.IndexerName[value].OtherPropertyName" binding
      Symbol = string.Empty;
      Description = string.Empty;
    }

    /// <summary>
    /// Converted from this object on first read and cached, so every read returns the same key
    /// instance.
    /// </summary>
    [NonPersistent]
    public TickerKey TickerKey
      => m_TickerKey ?? (m_TickerKey = this);

    #region ITickerSummary

    /// <summary>
    /// Also part of the unique index declared on Symbol, so two tickers with the same symbol and
    /// market can exist only when this value differs between them.
    /// </summary>
    [Indexed]
    public long? MarkedForDeletionRecord
    {
      get => m_MarkedForDeletionRecord;
      set
      {
        string propName = nameof(MarkedForDeletionRecord);
        SetPropertyValue(propName, ref m_MarkedForDeletionRecord, value);
      }
    }

    /// <summary>
    /// Aggregated, so the child rows belong to this ticker and are deleted with it; the list is
    /// fetched through GetList by the collection's property name.
    /// </summary>
    [Association("Value-TickerTestingValueObjects"), Aggregated]
    public IList<TickerTestingValueObject> TickerTestingValueObjects =>
      GetList<TickerTestingValueObject>("TickerTestingValueObjects");

    [Association("Value-TickerSavedValueObjects"), Aggregated]
    public IList<TickerSavedValueObject> TickerSavedValueObjects =>
      GetList<TickerSavedValueObject>("TickerSavedValueObjects");

    [Association("TickerBaseObject-OpenTradeBaseObjects"), Aggregated]
    public IList<OpenTradeBaseObject> OpenTradeBaseObjects =>
      GetList<OpenTradeBaseObject>("OpenTradeBaseObjects");

    [Association("TickerBaseObject-CloseTradeBaseObjects"), Aggregated]
    public IList<CloseTradeBaseObject> CloseTradeBaseObjects =>
      GetList<CloseTradeBaseObject>("CloseTradeBaseObjects");

    /// <summary>
    /// ExplicitLoading makes XPO fetch the referenced market together with the ticker rather than
    /// in a separate later query.
    /// </summary>
    [Association("MarketObject-TickerBaseObjects"), ExplicitLoading]
    public MarketObject MarketObject
    {
      get => m_MarketObject;
      set
      {
        string propName = "MarketObject";
        SetPropertyValue(propName, ref m_MarketObject, value);
      }
    }

    /// <summary>
    /// Security identifier (stock, ETF, mutual fund or ...) 
    /// </summary>
    [Indexed("MarketObject;MarkedForDeletionRecord", Unique = true)]
    [ValueConverter(typeof(StringValueConverter))]
    [Size(32)]
    public string Symbol
    {
      // Example: giving a ticker a symbol already used by another ticker in the same market with
      // the same deletion marker breaks the unique index and is rejected when the change is
      // committed.
      get => m_Symbol;
      set
      {
        string propName = "Symbol";
        SetPropertyValue(propName, ref m_Symbol, value);
      }
    }

    [Size(256)]
    public string Description
    {
      get
      {
        return m_Description;
      }
      set
      {
        string propertyName = "Description";
        SetPropertyValue(propertyName, ref m_Description, value);
      }
    }

    /// <summary>
    /// Abstract and not stored, so each subclass decides where its currency comes from.
    /// </summary>
    [NonPersistent]
    public abstract CurrencyObject CurrencyObject { get; }

    /// <summary>
    /// Nullable so a missing statistic is stored as null rather than as zero.
    /// </summary>
    public double? FiftyTwoWeekHigh
    {
      get => m_FiftyTwoWeekHigh;
      set
      {
        string propName = "FiftyTwoWeekHigh";
        SetPropertyValue(propName, ref m_FiftyTwoWeekHigh, value);
      }
    }

    public double? FiftyTwoWeekLow
    {
      get => m_FiftyTwoWeekLow;
      set
      {
        string propertyName = "FiftyTwoWeekLow";
        SetPropertyValue(propertyName, ref m_FiftyTwoWeekLow, value);
      }
    }

    public double? FiftyDayAverage
    {
      get => m_FiftyDayAverage;
      set
      {
        string propName = "FiftyDayAverage";
        SetPropertyValue(propName, ref m_FiftyDayAverage, value);
      }
    }

    public double? TwoHundredDayAverage
    {
      get => m_TwoHundredDayAverage;
      set
      {
        string propName = "TwoHundredDayAverage";
        SetPropertyValue(propName, ref m_TwoHundredDayAverage, value);
      }
    }

    /// <summary>
    /// Left to subclasses: one produces an IStockInfo copy of the data, the other takes an
    /// ITickerSummary to update from.
    /// </summary>
    public abstract IStockInfo CreateTickerInfoDataCopy();

    public abstract void Update(ITickerSummary readOnlyTickerInfoData);

    #endregion

    private TickerKey m_TickerKey;
    private long? m_MarkedForDeletionRecord;
    private MarketObject m_MarketObject;
    private string m_Symbol;
    
    private string m_Description;
    private double? m_FiftyTwoWeekHigh;
    private double? m_FiftyTwoWeekLow;
    private double? m_FiftyDayAverage;
    private double? m_TwoHundredDayAverage;

    /// <summary>
    /// One shared FieldsClass instance, whose getters each create a new OperandProperty for use in
    /// criteria.
    /// </summary>
    public static FieldsClass Fields => m_Fields;

    private static readonly FieldsClass m_Fields = new FieldsClass();

    public sealed class FieldsClass : ModelObjectBase.FieldsClass
    {
      public OperandProperty MarkedForDeletion
      {
        get { return new OperandProperty(GetNestedName("MarkedForDeletion")); }
      }
      public OperandProperty TickerTestingValueObjects
      {
        get { return new OperandProperty(GetNestedName("TickerTestingValueObjects")); }
      }
      public OperandProperty TickerSavedValueObjects
      {
        get { return new OperandProperty(GetNestedName("TickerSavedValueObjects")); }
      }
      public OperandProperty OpenTradeBaseObjects
      {
        get { return new OperandProperty(GetNestedName("OpenTradeBaseObjects")); }
      }
      public OperandProperty CloseTradeBaseObjects
      {
        get { return new OperandProperty(GetNestedName("CloseTradeBaseObjects")); }
      }
      /// <summary>
      /// Returns a nested FieldsClass so criteria can reach the market's own properties through the
      /// MarketObject path.
      /// </summary>
      public ModelObjectBase.FieldsClass MarketObject
      {
        get { return new ModelObjectBase.FieldsClass(GetNestedName("MarketObject")); }
      }
      public OperandProperty Symbol
      {
        get { return new OperandProperty(GetNestedName("Symbol")); }
      }
      public OperandProperty Description
      {
        get { return new OperandProperty(GetNestedName("Description")); }
      }
    }
  }
}
