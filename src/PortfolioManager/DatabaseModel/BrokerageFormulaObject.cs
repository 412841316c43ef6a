/*
 * Defines a named brokerage formula. It owns its trade expense formulas and the open trades that
 * use it, and users can hold it as their default. Whether it is the current user's default is
 * evaluated by XPO from criteria rather than stored. Code that edits
 * DefaultBrokerageFormulaUserObjects therefore has to call OnIsDefaultForCurrentUserChanged so
 * bound views refresh.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PortfolioManager.DatabaseModel {
  public class BrokerageFormulaObject : ModelObjectBase {
    public BrokerageFormulaObject(UnitOfWork unitOfWork) : base(unitOfWork)
    {
    }

    #region Private Data

    TypeSafeObjectID<BrokerageFormulaObject> mTypeSafeBrokerageFormulaObjectId;

    private string mName;
    private string mDescription;

    #endregion

    public override void AfterConstruction() {
      base.AfterConstruction();

      // Starts as a non-null value. Because Name carries a unique index, every formula needs a
      // distinct name before saving, and that includes this empty default.
      Name = string.Empty;
    }

    #region Public Properties

    /// <summary>
    /// Type save wrapper for easier to read code in the GUI Forms
    /// </summary>
    [NonPersistent]
    public TypeSafeObjectID<BrokerageFormulaObject> TypeSafeBrokerageFormulaObjectID =>
        mTypeSafeBrokerageFormulaObjectId ??
        (mTypeSafeBrokerageFormulaObjectId = this);

    [Association("DefaultBrokerageFormulaObject-DefaultBrokerageFormulaUserObjects")]
    public IList<UserObject> DefaultBrokerageFormulaUserObjects => GetList<UserObject>(nameof(DefaultBrokerageFormulaUserObjects));
    /// <summary>
    /// Aggregated, so XPO deletes these child objects together with the formula.
    /// </summary>
    [Association("BrokerageFormulaObject-OpenTradeBaseObjects")]
    [Aggregated]
    public IList<OpenTradeBaseObject> OpenTradeBaseObjects => GetList<OpenTradeBaseObject>(nameof(OpenTradeBaseObjects));
    [Association("BrokerageFormulaObject-TradeExpenseFormulaObjects")]
    [Aggregated]
    public IList<TradeExpenseFormulaObject> TradeExpenseFormulaObjects => GetList<TradeExpenseFormulaObject>(nameof(TradeExpenseFormulaObjects));

    /// <summary>
    /// True when the users holding this formula as their default include the one whose Oid comes
    /// from CurrentUserObjectId. EvaluateAlias runs the criteria, and the result is converted to
    /// bool.
    /// </summary>
    [PersistentAlias("DefaultBrokerageFormulaUserObjects[Oid = CurrentUserObjectId()].Single() is not null")]
    public Boolean IsDefaultForCurrentUser => Convert.ToBoolean(EvaluateAlias(nameof(IsDefaultForCurrentUser)));
    /// <summary>
    /// The alias has no backing field, so no setter raises this notification and it has to be sent
    /// by hand.
    /// </summary>
    public void OnIsDefaultForCurrentUserChanged() => OnChanged(nameof(IsDefaultForCurrentUser));

    [Size(64)]
    [Indexed(Unique = true)]
    public string Name {
      get => mName;
      set => SetPropertyValue(nameof(Name), ref mName, value);
    }
    [Size(2048)]
    public string Description {
      get => mDescription;
      set => SetPropertyValue(nameof(Description), ref mDescription, value);
    }

    #endregion
  }
}
