/*
 * Editor view model for custom grid columns. It passes the base class the collection's session,
 * its database collection and a default column looked up with no keys.
 */
using PortfolioManager.DatabaseModel;
using System;

public sealed class CustomGridColumnViewModel : CustomGridColumnEditorBase<BusinessModelContext>
{
  private readonly IObjectCollection<CustomGridColumnObject> columns;

  public CustomGridColumnViewModel(BusinessModelContext businessModel, UserSession session, IObjectCollection<CustomGridColumnObject> columns)
    : base(businessModel, session, columns.GetSession(), columns.DatabaseModelObjectCollection, GetDefaultColumn(columns))
  {
    this.columns = columns;
  }

  public override string Title => ResourceStrings.Lookup(-467477048);

  /// <summary>
  /// This must be static because it is called in the base constructor call, before any instance
  /// member can be used.
  /// </summary>
  private static CustomGridColumnObject GetDefaultColumn(IObjectCollection<CustomGridColumnObject> columns)
  {
    return columns.GetByKeys<CustomGridColumnObject>(Array.Empty<object>());
  }
}
