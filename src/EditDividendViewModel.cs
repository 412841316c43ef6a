using PortfolioManager.DatabaseModel;

public sealed class EditDividendViewModel : DividendIncomeWizard<ViewHost>
{
    #region Fields

    private readonly IPersistentObjectSet<DividendObject> dividendObject;
    private readonly ModelChangeLogger<DividendObject> sourceCollectionView;

    #endregion

    #region Constructors

    /// <summary>
    /// The base gets the selection and current item from the set before the fields are assigned, so
    /// base construction cannot rely on them.
    /// </summary>
    public EditDividendViewModel(ViewHost viewHost, UserSession session, IPersistentObjectSet<DividendObject> dividendObject)
        : base(viewHost, session, dividendObject.GetSession(), dividendObject.Current())
    {
        this.dividendObject = dividendObject;
        sourceCollectionView = DividendMapper.CreateDividendRequest(Session.UserObject, this.dividendObject);
    }

    #endregion

    #region Properties

    public override string Title => ResourceStrings.Lookup(-467478749);

    #endregion
}
