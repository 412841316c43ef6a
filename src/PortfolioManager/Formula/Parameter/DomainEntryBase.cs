/*
 * Abstract domain entry identified by an int key, which is passed to TypeSafeIntKeyBase.
 * Subclasses supply both a short and a full domain name.
 */
using PortfolioManager.Util;

namespace PortfolioManager.Formula.Parameter
{
    public abstract class DomainEntryBase :
        TypeSafeIntKeyBase
    {
        protected DomainEntryBase(int key) : base(key)
        {
        }

        public abstract string DomainName { get; }

        public abstract string FullDomainName { get; }
    }
}
