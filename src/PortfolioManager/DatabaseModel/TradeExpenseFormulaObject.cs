/*
 * Persists one expense formula of a brokerage: its name, description, expense type, currency
 * settings, linked formula, enabled flag and display order. It is the child side of associations
 * to a brokerage formula, a currency and a formula. It also owns saved values, which XPO deletes
 * with it. New objects start enabled with an empty name, and each setter routes through
 * SetPropertyValue so the unit of work tracks the change.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

namespace PortfolioManager.DatabaseModel
{
  public class TradeExpenseFormulaObject : ModelObjectBase, ICustomGridColumn, IOrdered
  {
    public TradeExpenseFormulaObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    public override void AfterConstruction()
    {
      base.AfterConstruction();

      IsEnabled = true;
      Name = string.Empty;
    }

    [NonPersistent]
    public TypeSafeObjectID<TradeExpenseFormulaObject> TypeSafeTradeExpenseFormulaObjectID
    {
      // Converted from this object on first read and cached in the field.
      get { return m_TypeSafeTradeExpenseFormulaObjectID ?? (m_TypeSafeTradeExpenseFormulaObjectID = this); }
    }

    /// <summary>
    /// Aggregated, so these saved values are deleted together with this expense formula.
    /// </summary>
    [Association("TradeExpenseFormulaObject-SavedValueBaseObjects"), Aggregated]
    public IList<SavedValueBaseObject> SavedValueBaseObjects
    {
      get { return GetList<SavedValueBaseObject>("SavedValueBaseObjects"); }
    }

    [Association("BrokerageFormulaObject-TradeExpenseFormulaObjects")]
    public BrokerageFormulaObject BrokerageFormulaObject
    {
      get { return m_BrokerageFormulaObject; }
      set
      {
        string propName = "BrokerageFormulaObject";
        SetPropertyValue(propName, ref m_BrokerageFormulaObject, value);
      }
    }

    /// <summary>
    /// Unique together with the brokerage formula and XPO's GCRecord deletion marker, so an object
    /// XPO has marked deleted keeps its name without blocking a live formula of the same name under
    /// the same brokerage.
    /// </summary>
    [Size(64)]
    [Indexed("BrokerageFormulaObject;GCRecord", Unique=true)]
    public string Name
    {
      get { return m_Name; }
      set
      {
        string propName = "Name";
        SetPropertyValue(propName, ref m_Name, value);
      }
    }

    /// <summary>
    /// Up to 2048 characters; unlike Name it is not set in AfterConstruction, so a new object
    /// starts with null here.
    /// </summary>
    [Size(2048)]
    public string Description
    {
      get { return m_Description; }
      set
      {
        string propName = "Description";
        SetPropertyValue(propName, ref m_Description, value);
      }
    }

    public TradeExpenseType TradeExpenseType
    {
      get { return m_TradeExpenseType; }
      set
      {
        string propName = "TradeExpenseType";
        SetPropertyValue(propName, ref m_TradeExpenseType, value);
      }
    }

    /// <summary>
    /// Kept separately from CurrencyObject; the setter neither changes nor checks the currency
    /// link.
    /// </summary>
    public bool IsCurrencyDifferent
    {
      get { return m_IsCurrencyDifferent; }
      set
      {
        string propertyName = "IsCurrencyDifferent";
        SetPropertyValue(propertyName, ref m_IsCurrencyDifferent, value);
      }
    }

    [Association("CurrencyObject-TradeExpenseFormulaObjects")]
    public CurrencyObject CurrencyObject
    {
      get { return m_CurrencyObject; }
      set
      {
        string propName = "CurrencyObject";
        SetPropertyValue(propName, ref m_CurrencyObject, value);
      }
    }

    [Association("FormulaObject-TradeExpenseFormulaObjects")]
    public FormulaObject FormulaObject
    {
      get { return m_FormulaObject; }
      set
      {
        string propName = "FormulaObject";
        SetPropertyValue(propName, ref m_FormulaObject, value);
      }
    }

    public bool IsEnabled
    {
      get { return m_IsEnabled; }
      set
      {
        string propName = "IsEnabled";
        SetPropertyValue(propName, ref m_IsEnabled, value);
      }
    }
    
    /// <summary>
    /// Position in the ordering defined by IOrdered; new objects start at zero because
    /// AfterConstruction does not set it.
    /// </summary>
    public int Order
    {
      get { return m_Order; }
      set
      {
        string propName = "Order";
        SetPropertyValue(propName, ref m_Order, value);
      }
    }
    
    private TypeSafeObjectID<TradeExpenseFormulaObject> m_TypeSafeTradeExpenseFormulaObjectID;
    private BrokerageFormulaObject m_BrokerageFormulaObject;
    private string m_Name;
    private string m_Description;
    private TradeExpenseType m_TradeExpenseType;
    private bool m_IsCurrencyDifferent;
    private CurrencyObject m_CurrencyObject;
    private FormulaObject m_FormulaObject;
    private bool m_IsEnabled;
    private int m_Order;
  }
}
