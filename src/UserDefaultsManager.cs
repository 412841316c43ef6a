using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;
using Views;

/// <summary>
/// Пользователи.
/// </summary>
public sealed class UserDefaultsManager : DataSourceBase
{
    /// <summary>
    /// Built lazily, so the users are queried only on first access through GetUsers.
    /// </summary>
    readonly DeferredValue<IObjectCollection<UserObject>> _userObjectCollection;

    /// <summary>
    /// When loadData is set, the base class may call ReloadData, which refreshes the collection
    /// only if it has already been loaded.
    /// </summary>
    public UserDefaultsManager(IDataSession dataSession, bool loadData) : base(dataSession, loadData)
    {
        _userObjectCollection = CreateUserObjectCollection(dataSession);
        // Subscribes to user reload notifications so that ReloadData runs when users change
        // elsewhere.
        SubscribeReload(Views.MessageType.ReloadUsers);
    }

    DeferredValue<IObjectCollection<UserObject>> CreateUserObjectCollection(IDataSession dataSession)
    {
        return new DeferredValue<IObjectCollection<UserObject>>(() => LoadUsers(dataSession));
    }

    /// <summary>
    /// Runs once, on the first read of the deferred value, and registers the factory used when new
    /// users are added to the collection.
    /// </summary>
    IObjectCollection<UserObject> LoadUsers(IDataSession dataSession)
    {
        IObjectCollection<UserObject> result = dataSession.GetCollection<UserObject>();
        result.RegisterCollection(typeof(UserObject), new ObjectFactory<UserObject>((unitOfWork, objects) => new UserObject(unitOfWork)));
        // Ties changes in this collection to the same reload notification as the constructor
        // subscription.
        WatchCollection(result, Views.MessageType.ReloadUsers);
        return result;
    }

    /// <summary>
    /// Makes the given user the only default. Only the first default user found is cleared, so this
    /// relies on at most one user already being default.
    /// </summary>
    public void MakeDefaultUser(UserObject userObject)
    {
        // Reading the users here loads the deferred collection if it has not been loaded yet.
        foreach (var uo in GetUsers().DatabaseModelObjectCollection)
        {
            if (uo.IsDefault)
            {
                uo.IsDefault = false;
                break;
            }
        }

        // Set after the loop, so passing the current default user leaves it as the default.
        userObject.IsDefault = true;
    }

    public void ClearDefaultUser(UserObject userObject)
    {
        userObject.IsDefault = false;
    }

    public IObjectSet<UserObject> GetUserSource()
    {
        return GetDataSession().CreateQuery<UserObject>(GetUsers());
    }

    public IReadOnlyModelCollection<UserObject, UserObject> GetUserLookup(UserObject userObject)
    {
        return GetDataSession().GetChildCollection<UserObject, UserObject>(GetUsers(), userObject);
    }

    public IModelSource<UserObject, UserObject> GetUserIndex(UserObject userObject)
    {
        return GetDataSession().GetChildSource<UserObject, UserObject>(GetUsers(), userObject);
    }

    public IObjectCollection<UserObject> GetUsers()
    {
        return _userObjectCollection.Value;
    }

    /// <summary>
    /// Clears the user's default for the market's type only. The market is used just to pick the
    /// slot, not compared with the stored default. Unknown market types throw.
    /// </summary>
    public static void ClearDefaultMarket(UserObject userObject, MarketObject marketObject)
    {
        switch (marketObject.MarketType)
        {
            case MarketType.Ordinary:
                {
                    SetCurrentDefaultOrdinarylMarketObject(userObject, null);
                }
                break;
            case MarketType.FX:
                {
                    SetCurrentDefaultFxMarketObject(userObject, null);
                }
                break;

            default:
                {
                    throw new InvalidEnumException(marketObject.MarketType, ResourceStrings.Lookup(-467433196));
                }
        }
    }

    public static void ClearDefaultAccount(UserObject userObject)
    {
        SetDefaultAccount(userObject, null);
    }

    public static void ClearDefaultBrokerage(UserObject userObject)
    {
        SetDefaultBrokerage(userObject, null);
    }

    /// <summary>
    /// Clears the default slot for the formula's instrument type, whether or not this formula is
    /// the one stored there. Unknown instrument types throw.
    /// </summary>
    public static void ClearDefaultInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        switch (instrumentFormulaObject.InstrumentType)
        {
            case InstrumentType.Share:
                {
                    SetDefaultShareInstrument(userObject, null);
                }
                break;
            case InstrumentType.ShareMargin:
                {
                    SetDefaultShareMarginInstrument(userObject, null);
                }
                break;
            case InstrumentType.Futures:
                {
                    SetDefaultFuturesInstrument(userObject, null);
                }
                break;
            case InstrumentType.Forex:
                {
                    SetDefaultForexInstrument(userObject, null);
                }
                break;

            default:
                {
                    throw new InvalidEnumException(instrumentFormulaObject.InstrumentType, ResourceStrings.Lookup(-467433161));
                }
        }
    }

    /// <summary>
    /// Sends the market to the default slot for its type. A null market throws here because its
    /// type is read; use ClearDefaultMarket to unset.
    /// </summary>
    public static void SetDefaultMarket(UserObject userObject, MarketObject marketObject)
    {
        switch (marketObject.MarketType)
        {
            case MarketType.Ordinary:
                {
                    SetCurrentDefaultOrdinarylMarketObject(userObject, marketObject);
                }
                break;
            case MarketType.FX:
                {
                    SetCurrentDefaultFxMarketObject(userObject, marketObject);
                }
                break;

            default:
                {
                    throw new InvalidEnumException(marketObject.MarketType, ResourceStrings.Lookup(-467431699));
                }
        }
    }

    /// <summary>
    /// A null market clears the ordinary default. A non-null market must be of the ordinary type,
    /// or ArgumentException is thrown before anything changes.
    /// </summary>
    private static void SetCurrentDefaultOrdinarylMarketObject(UserObject userObject, MarketObject marketObject)
    {
        if (marketObject != null)
        {
            if (marketObject.MarketType != MarketType.Ordinary)
            {
                throw new System.ArgumentException(
                    string.Format(ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431788),
                        ResourceStrings.Lookup(-467431749),
                        ResourceStrings.Lookup(-467431864)),
                    ResourceStrings.Lookup(-467431845));
            }
        }
        // The previous default is captured first so both the new and the old market can raise
        // their "is default" change after the assignment.
        MarketObject oldMarketObject = userObject.DefaultOrdinaryMarketObject;

        userObject.DefaultOrdinaryMarketObject = marketObject;
        // Notified only after the assignment, so handlers that read the user's default see the new
        // value. Setting the same market again notifies it twice.
        marketObject?.OnIsDefaultForCurrentUserChanged();
        oldMarketObject?.OnIsDefaultForCurrentUserChanged();
    }

    /// <summary>
    /// Same rules as the ordinary slot, but for FX markets only.
    /// </summary>
    private static void SetCurrentDefaultFxMarketObject(UserObject userObject, MarketObject marketObject)
    {
        if (marketObject != null)
        {
            if (marketObject.MarketType != MarketType.FX)
            {
                throw new System.ArgumentException(
                    string.Format(ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431788),
                        ResourceStrings.Lookup(-467431749),
                        ResourceStrings.Lookup(-467431850)),
                    ResourceStrings.Lookup(-467431825));
            }
        }

        MarketObject oldMarketObject = userObject.DefaultFxMarketObject;

        userObject.DefaultFxMarketObject = marketObject;
        marketObject?.OnIsDefaultForCurrentUserChanged();
        oldMarketObject?.OnIsDefaultForCurrentUserChanged();
    }

    /// <summary>
    /// Accepts null to clear. No type check, since a user has one default account.
    /// </summary>
    public static void SetDefaultAccount(UserObject userObject, AccountObject accountObject)
    {
        AccountObject oldAccount = userObject.DefaultAccountObject;
        userObject.DefaultAccountObject = accountObject;
        accountObject?.OnIsDefaultForCurrentUserChanged();
        oldAccount?.OnIsDefaultForCurrentUserChanged();
    }

    public static void SetDefaultBrokerage(UserObject userObject, BrokerageFormulaObject brokerageFormulaObject)
    {
        BrokerageFormulaObject oldBrokerageFormulaObject = userObject.DefaultBrokerageFormulaObject;
        userObject.DefaultBrokerageFormulaObject = brokerageFormulaObject;
        brokerageFormulaObject?.OnIsDefaultForCurrentUserChanged();
        oldBrokerageFormulaObject?.OnIsDefaultForCurrentUserChanged();
    }

    /// <summary>
    /// Routes the formula to the default slot for its instrument type. A null formula throws here
    /// because its type is read.
    /// </summary>
    public static void SetDefaultInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        switch (instrumentFormulaObject.InstrumentType)
        {
            case InstrumentType.Share:
                {
                    SetDefaultShareInstrument(userObject, instrumentFormulaObject);
                }
                break;
            case InstrumentType.ShareMargin:
                {
                    SetDefaultShareMarginInstrument(userObject,  instrumentFormulaObject);
                }
                break;
            case InstrumentType.Futures:
                {
                    SetDefaultFuturesInstrument(userObject, instrumentFormulaObject);
                }
                break;
            case InstrumentType.Forex:
                {
                    SetDefaultForexInstrument(userObject, instrumentFormulaObject);
                }
                break;

            default:
                {
                    throw new InvalidEnumException(instrumentFormulaObject.InstrumentType, ResourceStrings.Lookup(-467431814));
                }
        }

    }

    /// <summary>
    /// Each per-type setter accepts null to clear. A non-null formula of another instrument type
    /// throws before the user is changed, so the user never holds a formula in the wrong slot.
    /// </summary>
    public static void SetDefaultShareInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        if (instrumentFormulaObject != null)
        {
            if (instrumentFormulaObject.InstrumentType != InstrumentType.Share)
            {
                throw new System.ArgumentException(
                    string.Format(ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431918),
                        ResourceStrings.Lookup(-467431876),
                        ResourceStrings.Lookup(-467431487)),
                    ResourceStrings.Lookup(-467431459));
            }
        }

        // The old formula is captured before the assignment so that both formulas can refresh
        // their "is default" state afterwards.
        InstrumentFormulaObject oldInstrumentFormula = userObject.DefaultShareInstrumentFormulaObject;
        userObject.DefaultShareInstrumentFormulaObject = instrumentFormulaObject;

        instrumentFormulaObject?.OnIsDefaultForCurrentUserChanged();
        oldInstrumentFormula?.OnIsDefaultForCurrentUserChanged();

    }

    public static void SetDefaultShareMarginInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        if (instrumentFormulaObject != null)
        {
            if (instrumentFormulaObject.InstrumentType != InstrumentType.ShareMargin)
            {
                throw new System.ArgumentException(
                    string.Format(ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431918),
                        ResourceStrings.Lookup(-467431876),
                        ResourceStrings.Lookup(-467431448)),
                    ResourceStrings.Lookup(-467431426));
            }
        }

        InstrumentFormulaObject oldInstrumentFormula = userObject.DefaultShareMarginInstrumentFormulaObject;
        userObject.DefaultShareMarginInstrumentFormulaObject = instrumentFormulaObject;

        instrumentFormulaObject?.OnIsDefaultForCurrentUserChanged();
        oldInstrumentFormula?.OnIsDefaultForCurrentUserChanged();        
    }

    public static void SetDefaultFuturesInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        if (instrumentFormulaObject != null)
        {
            if (instrumentFormulaObject.InstrumentType != InstrumentType.Futures)
            {
                throw new System.ArgumentException(
                    string.Format(
                        ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431918),
                        ResourceStrings.Lookup(-467431876),
                        ResourceStrings.Lookup(-467431435)
                    ),
                    ResourceStrings.Lookup(-467431545)
                );
            }
        }

        InstrumentFormulaObject oldInstrumentFormula = userObject.DefaultFuturesInstrumentFormulaObject;
        userObject.DefaultFuturesInstrumentFormulaObject = instrumentFormulaObject;
        instrumentFormulaObject?.OnIsDefaultForCurrentUserChanged();
        oldInstrumentFormula?.OnIsDefaultForCurrentUserChanged();

    }

    public static void SetDefaultForexInstrument(UserObject userObject, InstrumentFormulaObject instrumentFormulaObject)
    {
        if (instrumentFormulaObject != null)
        {
            if (instrumentFormulaObject.InstrumentType != InstrumentType.Forex)
            {
                throw new System.ArgumentException(
                    string.Format(ResourceStrings.Lookup(-467431794),
                        ResourceStrings.Lookup(-467431918),
                        ResourceStrings.Lookup(-467431876),
                        ResourceStrings.Lookup(-467431534)),
                    ResourceStrings.Lookup(-467431506));
            }
        }

        InstrumentFormulaObject oldInstrumentFormula = userObject.DefaultForexInstrumentFormulaObject;
        userObject.DefaultForexInstrumentFormulaObject = instrumentFormulaObject;
        instrumentFormulaObject?.OnIsDefaultForCurrentUserChanged();
        oldInstrumentFormula?.OnIsDefaultForCurrentUserChanged();
    }

    /// <summary>
    /// Returns the first user flagged as default, or false when none exists. When
    /// loadDeletedObjects is true, a deleted user may be returned.
    /// </summary>
    public static bool TryGetDefaultUser(UnitOfWork unitOfWork, bool loadDeletedObjects, out UserObject currentUserObject)
    {
        var userObjectQuery = new XPQuery<UserObject>(unitOfWork, loadDeletedObjects);

        currentUserObject = userObjectQuery
            .Where(userObject => userObject.IsDefault == true)
            .FirstOrDefault();

        return currentUserObject != null;
    }

    /// <summary>
    ///  Получить пользователя по имени.
    /// </summary>
    public static IEnumerable<UserObject> GetUsersByName(UnitOfWork unitOfWork, bool loadDeletedObjects, string userName)
    {
        // The query is lazy and runs on each enumeration. The oldest user comes first when several
        // share a name.
        var userObjectQuery = new XPQuery<UserObject>(unitOfWork, loadDeletedObjects);

        var result = userObjectQuery
                        .Where(userObject => userObject.Name == userName)
                        .OrderBy(userObject => userObject.CreatedAt);

        return result;
    }

    /// <summary>
    /// Duplicate names resolve to the earliest created user. An unknown name gives false and a null
    /// user.
    /// </summary>
    public static bool TryGetUserByName(UnitOfWork unitOfWork, bool loadDeletedObjects, string userName, out UserObject userObject)
    {
        var data = GetUsersByName(unitOfWork, loadDeletedObjects, userName);
        userObject = data.FirstOrDefault();

        return userObject != null;
    }

    /// <summary>
    /// Skips the refresh when the collection was never loaded, so a reload does not force the first
    /// query, but listeners are always told of the reload.
    /// </summary>
    public override void Refresh()
    {
        if (_userObjectCollection.IsValueCreated())
        {
            GetUsers().Refresh();
        }

        RaiseRefreshed(this, EventArgs.Empty);
    }
}
