/*
 * Immutable pair of user name and password, fixed at construction.
 */
#region Sealed, internal and private types

public sealed class Credentials
{
    #region Private

    private readonly string _userName;
    private readonly string _passWord;

    #endregion

    #region Constructor, destructors, finalizers etc.

    public Credentials(string userName,
                       string passWord)
    {
        this._userName = userName;
        this._passWord = passWord;
    }

    #endregion

    #region

    public string UserName => this._userName;

    /// <summary>
    /// The password is read through this method rather than a property like UserName.
    /// </summary>
    public string GetPassword() => this._passWord;

    #endregion
}

#endregion
