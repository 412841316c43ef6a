using PortfolioManager.DatabaseModel;
using System;

/// <summary>Wizard page for an australian dividend.</summary>
public sealed class AustralianDividendPage : IncomeWizardBase<AustralianDividendModel>
{
 /// <summary>The dividend collection.</summary>
 private readonly IObjectCollection<AustralianDividendObject> _dividends;

 /// <summary>The change logger.</summary>
 private readonly ModelChangeLogger<AustralianDividendObject> _changeLogger;

 /// <summary>Initializes a new instance of the <see cref="AustralianDividendPage"/> class.</summary>
 /// <param name="model">The model.</param>
 /// <param name="session">The user session.</param>
 /// <param name="dividends">The dividend collection.</param>
 public AustralianDividendPage(AustralianDividendModel model, UserSession session, IObjectCollection<AustralianDividendObject> dividends)
  : base(model, session, dividends.GetSession(), GetDividend(dividends))
 {
  // The base constructor has already taken the dividend from the collection, looked up with an
  // empty key array.
  _dividends = dividends;
  // Uses Session from the base class, so it must run after the base constructor has stored the
  // session.
  _changeLogger = AustralianDividendMapper.CreateDividendQuery(Session.UserObject, dividends);
 }

 /// <summary>Gets the title.</summary>
 public override string Title => ResourceStrings.Lookup(-467479536);

 /// <summary>Gets the dividend from the collection.</summary>
 /// <param name="dividends">The dividend collection.</param>
 /// <returns>The dividend.</returns>
 private static AustralianDividendObject GetDividend(IObjectCollection<AustralianDividendObject> dividends)
  => dividends.GetByKeys<AustralianDividendObject>(Array.Empty<object>());
}
