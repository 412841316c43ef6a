/*
 * Declares contracts shared by trade entry windows, settings and business model lists: a runnable
 * task, an edit mode, a read-only view of a trade entry, list membership counting, labeled and
 * described values, and parsers and window openers for views. Only member signatures are given, so
 * behavior lives in the implementing types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using PortfolioManager.BusinessModel;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.ImportTransaction.Core.TradeModel.Final;
using PortfolioManager.UI.Window.Trade.Entry.Common;

internal interface IRunnable
{
    void Run();
}

public enum EditMode
{
    /// <summary>
    /// New is 0, so an unset EditMode reads as New.
    /// </summary>
    New = 0,
    Edit = 1,
}

public interface ITradeEntry
{
    TradeKey TradeKey { get; }
    bool IsExpanded { get; set; }
    InstrumentType InstrumentType { get; }
    PositionType PositionType { get; }
    AccountObject AccountObject { get; }
    TickerBaseObject TickerBaseObject { get; }
    DateTime TransactionDateTime { get; }
    decimal Price { get; }
    decimal Quantity { get; }
    decimal QuantityUnassigned { get; }
    CustomBindingList<CloseTradeQuantity> CloseTradeQuantities { get; }
}

public interface IBusinessModelMember : IDispatcherBinding
{
    IBusinessModelState BusinessModelState { get; }
    bool IsMemberOfAnyBusinessModelList { get; }
    /// <summary>
    /// The count is settable through the interface while the membership flag is read-only, so list
    /// code can change the count directly.
    /// </summary>
    int BusinessModelListMembershipCount { get; set; }
}

public interface IPropertyPathSource : IDescribable
{
    string PropertyPath { get; }
}

public interface ISettingItem : IEditableObject
{
    string Title { get; }
    string Description { get; }
    string SettingPropertyName { get; }
    object SettingPropertyValueAsObject { get; }
    /// <summary>
    /// Receives the whole settings dictionary keyed by name, so one item can check its value
    /// against others before anything is applied.
    /// </summary>
    OptionalString ValidateSettings( IReadOnlyDictionary<string, object> settings );
    void ApplyValue( object value );
    void ValidateValue( object value );
}

/// <summary>
/// Because a group is itself an ILabeledValue, its Items may hold further groups, so groups can
/// nest.
/// </summary>
public interface IDataGroup : ILabeledValue
{
    ILabeledValue[] Items { get; }
}

internal interface IGenericEnumerable<T> : IDocumentSource
{
    IValueProvider<T> GetEnumerator();
}

public interface IWindowOpener
{
    void ShowWindow( System.Windows.Window window );
}

public interface ITradeEntryForexWindow : IMarginTradeWindow, ICloseTradeWindow, ITradeWindow, INotifyPropertyChanged
{
    CloseForexTradeObject CloseForexTradeObject { get; }
    OpenForexTradeObject OpenForexTradeObject { get; }
}

public interface ILabeledValue
{
    IDescribable Label { get; }
    IDescribedValue Value { get; }
}

public interface IStringParser : IView
{
    bool TryParseName( string text, out string name );
    bool TryParseLabel( string text, out string label );
}

public interface IDescribedValue
{
    string GetText();
    string Description { get; }
}
