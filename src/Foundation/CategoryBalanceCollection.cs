using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using PortfolioManager.BusinessModel;

namespace PortfolioManager.Misc
{
    /// <summary>
    /// The balance of an account's transactions in one category.
    /// </summary>
    public sealed class CategoryBalance
    {
        public CategoryBalance(string category, Money balance)
        {
            Category = category;
            Balance = balance;
        }

        public string Category { get; }

        public Money Balance { get; }
    }

    /// <summary>
    /// The balances of an account's transactions grouped by category, in the order given.
    /// </summary>
    public sealed class CategoryBalanceCollection : ReadOnlyCollection<CategoryBalance>
    {
        public CategoryBalanceCollection(IEnumerable<CategoryBalance> balances)
            : base(balances.ToList())
        {
        }
    }
}
