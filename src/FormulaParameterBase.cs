/*
 * Abstract formula parameter built on ObjectXmlSerializer; it passes its UserDataHolder to the
 * base constructor, and each subclass supplies a ParameterBaseObject.
 */
using PortfolioManager.DatabaseModel.Formula;

public abstract class FormulaParameterBase : ObjectXmlSerializer
{
    protected FormulaParameterBase(UserDataHolder userDataHolder) : base(userDataHolder)
    {
    }

    public abstract ParameterBaseObject ParameterBaseObject { get; }
}
