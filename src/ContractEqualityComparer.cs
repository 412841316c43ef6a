/*
 * Treats contracts as equal when GetFormulaValue matches, and hashes that same value so equal
 * contracts hash alike.
 */
using System.Collections.Generic;

internal sealed class ContractEqualityComparer : IEqualityComparer<Contract>
{
    public bool Equals(Contract left, Contract right)
    {
        return left.GetFormulaValue() == right.GetFormulaValue();
    }

    public int GetHashCode(Contract contract)
    {
        return contract.GetFormulaValue().GetHashCode();
    }
}
