using System;

/// <summary>
/// Identity of the account a transaction is booked on, by the account's object id: two
/// transactions of one account share an equal key.
/// </summary>
public struct AccountKey : IEquatable<AccountKey>
{
    private readonly long accountOid;

    public AccountKey(long accountOid)
    {
        this.accountOid = accountOid;
    }

    public bool Equals(AccountKey other) => accountOid == other.accountOid;

    public override bool Equals(object obj) => obj is AccountKey other && Equals(other);

    public override int GetHashCode() => accountOid.GetHashCode();

    public static bool operator ==(AccountKey left, AccountKey right) => left.Equals(right);

    public static bool operator !=(AccountKey left, AccountKey right) => !left.Equals(right);
}
