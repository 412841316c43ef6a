/*
 * View model for entering a new trust distribution. The base class receives the collection's
 * session and an object fetched from the collection with an empty key list, and this class also
 * keeps the collection and a query built for the session's user.
 */
using System;

using PortfolioManager.DatabaseModel;

/// <summary>
/// Editor for a new <see cref="TrustDistributionObject"/>.
/// </summary>
public sealed class TrustDistributionEditor : IncomeWindowViewModel<IEditorContext>
{
    private readonly IObjectCollection<TrustDistributionObject> _unitOfWork;
    private readonly ModelChangeLogger<TrustDistributionObject> _trustCrossPropertyPocoCached;

    public TrustDistributionEditor(IEditorContext view, UserSession session, IObjectCollection<TrustDistributionObject> unitOfWork)
        : base(view, session, unitOfWork.GetSession(), GetNewTrustObject(unitOfWork))
    {
        _unitOfWork = unitOfWork;
        _trustCrossPropertyPocoCached = TrustDistributionLoader.CreateQuery(Session.UserObject, unitOfWork);
    }

    public override string Title => "(C) New Distribution";

    /// <summary>
    /// This is static because it runs inside the base constructor call, before any instance field
    /// is set.
    /// </summary>
    private static TrustDistributionObject GetNewTrustObject(IObjectCollection<TrustDistributionObject> unitOfWork)
    {
        return unitOfWork.GetByKeys<TrustDistributionObject>(Array.Empty<object>());
    }
}
