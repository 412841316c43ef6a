/*
 * A window for editing one trading-hours template and its periods. The constructor takes the
 * template from the passed collection with GetByKeys and wraps its periods in a
 * PeriodCollectionManager that shares the collection's session. Both are passed to
 * CreateTemplateWithPeriods before InitializeComponent loads the XAML. Add, Edit, Delete and Split
 * work on the period list through that manager, and Edit, Delete and Split first check the
 * selected period with ValidationDialogs. Ok refreshes the session and closes only when the
 * template validator reports no errors; otherwise it shows the errors and the window stays open.
 */
using System;
using System.Windows;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel;
using PortfolioManager.UI.Window.MarketTradingHoursTemplate.Common;
using PortfolioManager.Util.PropertyChangedLinker;
using PortfolioManager.Validation.Validator.DatabaseModel;

namespace Views
{
  [ViewName("NewMarketTradingHoursTemplate")]
  public sealed partial class MarketTradingHoursTemplateWindow : ManagerWindowBase, IMarketTradingHoursTemplateWindow
  {
    #region Instance

    #region Fields

    /// <summary>
    /// Created with RaisePropertyChanged and handed to BindTimeZoneSelection, so linked changes
    /// raise this window's property notifications.
    /// </summary>
    private readonly PropertyChangedLinks m_PropertyChangedLinks;
    private readonly IObjectCollection<MarketTradingHoursTemplateObject> m_MarketTradingHoursTemplateObjectDatabaseModelObjectCollection;
    private readonly MarketTradingHoursTemplateObject m_MarketTradingHoursTemplateObject;
    private readonly PeriodCollectionManager m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper;
    private readonly ModelChangeLogger<MarketTradingHoursTemplateObject> m_ReadOnlyCustomBindingListItemEditor;
    private MarketTradingHoursPeriodObject m_SelectedMarketTradingHoursPeriodObject;
    private TimeZoneInfo m_SelectedTimeZoneInfo;

    #endregion

    #region Construction

    /// <summary>
    /// InitializeComponent runs last, so the properties the XAML may bind to read fields that are
    /// already set.
    /// </summary>
    public MarketTradingHoursTemplateWindow(
      UserSession portfolioManagerState,
      IObjectCollection<MarketTradingHoursTemplateObject> marketTradingHoursTemplateDatabaseModelObjectCollection)
      : base(
        portfolioManagerState,
        marketTradingHoursTemplateDatabaseModelObjectCollection.GetSession())
    {
      m_MarketTradingHoursTemplateObjectDatabaseModelObjectCollection =
        marketTradingHoursTemplateDatabaseModelObjectCollection;

      m_MarketTradingHoursTemplateObject = marketTradingHoursTemplateDatabaseModelObjectCollection
        .GetByKeys<MarketTradingHoursTemplateObject>();

      // This must follow the template assignment. The last argument reads the
      // MarketTradingHoursTemplateObject property, which returns
      // m_MarketTradingHoursTemplateObject, so moving this line earlier would pass null.
      m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper = new
        PeriodCollectionManager(
          marketTradingHoursTemplateDatabaseModelObjectCollection.GetSession(),
          false,
          MarketTradingHoursTemplateObject);

      // The fourth argument is the manager's period collection, so this call has to come after the
      // manager is built.
      m_ReadOnlyCustomBindingListItemEditor = MarketTradingHoursTemplateSource
        .CreateTemplateWithPeriods(
          Session.UserObject,
          marketTradingHoursTemplateDatabaseModelObjectCollection,
          m_MarketTradingHoursTemplateObject,
          m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper.GetPeriodCollection());

      // The links object has to exist before BindTimeZoneSelection receives it.
      m_PropertyChangedLinks = new PropertyChangedLinks(RaisePropertyChanged);

      TradingHoursHelper.BindTimeZoneSelection(
        m_PropertyChangedLinks,
        this);

      InitializeComponent();
    }

    #endregion

    #region Event Handling

    private void MarketTradingHoursTemplateWindow_Cancel(
      Object sender,
      RoutedEventArgs e)
    {
      this.Close();
    }

    private void MarketTradingHoursTemplateWindow_Ok(
      Object sender,
      RoutedEventArgs e)
    {
      var marketTradingHoursTemplateObjectValidator = new MarketTradingHoursTemplateObjectValidator(
        MarketTradingHoursTemplateObject,
        true);

      // Only an error-free validation refreshes the session and closes the window.
      if (marketTradingHoursTemplateObjectValidator.Errors.HasErrors == false)
      {
        Session.GetSession().Refresh();

        this.Close();
      }
      else
      {
        ValidationDialogs.ShowErrors(
          this,
          marketTradingHoursTemplateObjectValidator.Errors);
      }
    }

    private void Add(
      Object sender,
      RoutedEventArgs e)
    {
      // The manager supplies a new period set. ShowDialogSafely builds the dialog through the
      // lambda, with this window as owner.
      var removalRequest = m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper.CreatePeriodSet();

      DialogLauncher.ShowDialogSafely(
        () => new NewMarketTradingHoursPeriod(PortfolioManagerState, removalRequest),
        this);
    }

    private void Edit(
      Object sender,
      RoutedEventArgs e)
    {
      // If ValidateObject rejects the current selection, for example when nothing is selected, no
      // period is loaded and no dialog opens.
      if (ValidationDialogs.ValidateObject(this, SelectedMarketTradingHoursPeriodObject))
      {
        var changeRequest = m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper.LoadPeriod(
          SelectedMarketTradingHoursPeriodObject);

        DialogLauncher.ShowDialogSafely(
          () => new EditMarketTradingHoursPeriodWindow(PortfolioManagerState, changeRequest),
          this);
      }
    }

    private void Delete(
      Object sender,
      RoutedEventArgs e)
    {
      // Because && short-circuits, the confirmation is asked only when the selection passes
      // validation.
      if (ValidationDialogs.ValidateObject(this, SelectedMarketTradingHoursPeriodObject) &&
        ValidationDialogs.ConfirmAction(this))
      {
        // Removal goes through the same period collection whose DatabaseModelObjectCollection the
        // MarketTradingHoursPeriodObjects property exposes, so the bound list reflects it.
        m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper.GetPeriodCollection().Remove(
          SelectedMarketTradingHoursPeriodObject);
      }
    }

    private void Split(
      Object sender,
      RoutedEventArgs e)
    {
      if (ValidationDialogs.ValidateObject(this, SelectedMarketTradingHoursPeriodObject))
      {
        TradingHoursHelper.SplitTradingPeriods(
          SelectedMarketTradingHoursPeriodObject,
          m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper);
      }
    }

    #endregion

    #region Properties

    public MarketTradingHoursTemplateObject MarketTradingHoursTemplateObject
    {
      get { return m_MarketTradingHoursTemplateObject; }
    }

    public ReadOnlyCustomBindingList<MarketTradingHoursPeriodObject> MarketTradingHoursPeriodObjects
    {
      // Each read calls GetPeriodCollection again rather than caching the list.
      get { return m_MarketTradingHoursPeriodObjectDatabaseModelObjectCollectionWrapper.GetPeriodCollection().DatabaseModelObjectCollection; }
    }

    public MarketTradingHoursPeriodObject SelectedMarketTradingHoursPeriodObject
    {
      get { return m_SelectedMarketTradingHoursPeriodObject; }
      set
      {
        // The arguments are evaluated before SetProperty runs, so the SelectedPeriodBox is built
        // from the old selection, not from value.
        SetProperty(
          ref m_SelectedMarketTradingHoursPeriodObject,
          value,
          () => Get(() => SelectedMarketTradingHoursPeriodObject),
          new SelectedPeriodBox<MarketTradingHoursPeriodObject>(SelectedMarketTradingHoursPeriodObject));
      }
    }

    public TimeZoneInfo SelectedTimeZoneInfo
    {
      get { return m_SelectedTimeZoneInfo; }
      set
      {
        // Same pattern as the period selection: the TimeZoneHolder wraps the time zone selected
        // before this assignment.
        SetProperty(
          ref m_SelectedTimeZoneInfo,
          value,
          () => Get(() => SelectedTimeZoneInfo),
          new TimeZoneHolder<TimeZoneInfo>(SelectedTimeZoneInfo));
      }
    }

    #endregion

    #endregion
  }
}
