/*
 * Base for business model objects that keep the state they were created with and a count of the
 * business model lists holding them. The object counts as a list member whenever that count is
 * above zero.
 */
using PortfolioManager.BusinessModel;
using PortfolioManager.Util.Binding;

public abstract class BusinessModelMember : BindableObject, IBusinessModelMember, IDispatcherBinding
{
    private readonly IBusinessModelState _businessModelState;
    private int _businessModelListMembershipCount;

    protected BusinessModelMember(IBusinessModelState businessModelState)
    {
        _businessModelState = businessModelState;
        BusinessModelListMembershipCount = 0;
    }

    public IBusinessModelState BusinessModelState => _businessModelState;

    public bool IsMemberOfAnyBusinessModelList => BusinessModelListMembershipCount > 0;

    public int BusinessModelListMembershipCount
    {
        get { return _businessModelListMembershipCount; }
        set { _businessModelListMembershipCount = value; }
    }
}
