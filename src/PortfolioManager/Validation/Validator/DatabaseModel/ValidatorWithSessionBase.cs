/*
 * Base class for validators that need a UserDataHolder. The holder is stored at construction and
 * returned unchanged by GetSession.
 */
namespace PortfolioManager.Validation.Validator.DatabaseModel;

public abstract class ValidatorWithSessionBase : ValidatorBase
{
	private readonly UserDataHolder userDataHolder;

	protected ValidatorWithSessionBase(UserDataHolder session)
	{
		userDataHolder = session;
	}

	protected UserDataHolder GetSession()
	{
		return userDataHolder;
	}
}
