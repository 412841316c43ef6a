using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[System.Web.Services.WebServiceBindingAttribute(Name = "AuthenticationServiceSoap", Namespace = "http://infralution.com/webservices")]
internal sealed class AuthenticationClient : System.Web.Services.Protocols.SoapHttpClientProtocol
{
    /// <summary>
    /// Construction only runs InitializeComponent and sends no request, so network or endpoint
    /// errors surface later, at the first operation that calls Invoke.
    /// </summary>
    public AuthenticationClient()
    {
        // The new instance is passed on as soon as it exists, before any other member of it has
        // been used.
        this.InitializeComponent();
    }

    /// <summary>
    /// This and the wrappers down to UploadSignedRecord all forward to ResourceProvider.qhi(): gli
    /// when they return a value, gmi when they are void. Each passes a fixed string key and an
    /// object array. Element 0 is this instance and the parameters follow in declaration order. The
    /// array is positional and nothing here checks its length or types, so a signature change must
    /// keep the array in step with the parameter list.
    /// </summary>
    public string GetSessionToken(ProductContext context, string productName, string licenseKey, string computerId)
    {
        // gli hands back object, so this cast throws InvalidCastException if anything other than a
        // string comes back. A null result passes through as a null string.
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7iebIaB", new object[] {
                    this,
                    context,
                    productName,
                    licenseKey,
                    computerId});
    }

    /// <summary>
    /// A void variant: gmi returns nothing that is used, so a failure can only reach the caller as
    /// an exception thrown by that call.
    /// </summary>
    public void ReportUsage(ProductContext context, string licenseKey, string computerId)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7iebdt+", new object[] {
                    this,
                    context,
                    licenseKey,
                    computerId});
    }

    /// <summary>
    /// This array has three elements: this, context and licenseKey.
    /// </summary>
    public string GetProductName(ProductContext context, string licenseKey)
    {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie`#*f", new object[] {
                    this,
                    context,
                    licenseKey});
    }

    /// <summary>
    /// The shape is the same as GetProductName, with authenticationKey in the licenseKey slot. Only
    /// the key string tells the two calls apart.
    /// </summary>
    public string GetLicenseKey(ProductContext context, string authenticationKey)
    {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie`57O", new object[] {
                    this,
                    context,
                    authenticationKey});
    }

    public System.Nullable<System.DateTime> GetLicenseExpiry(ProductContext context, string licenseKey)
    {
        // A cast from object to DateTime? accepts either a boxed DateTime or null. A missing
        // expiry therefore arrives as null rather than as an exception.
        return (System.Nullable<System.DateTime>)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7iea:tZ", new object[] {
                    this,
                    context,
                    licenseKey});
    }

    /// <summary>
    /// The array has four elements; computerId follows licenseKey, as in ReportUsage.
    /// </summary>
    public bool CheckLicenseValid(ProductContext context, string licenseKey, string computerId)
    {
        // Unboxing to bool throws NullReferenceException when gli returns null, and
        // InvalidCastException for any other boxed type. The caller therefore gets true or false,
        // or an exception, but never an "unknown".
        return (bool)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ieaD$2", new object[] {
                    this,
                    context,
                    licenseKey,
                    computerId});
    }

    /// <summary>
    /// enabled is boxed as a bool. limit, when it has no value, is stored as a null element rather
    /// than a boxed Nullable. The array thus holds this, context, productName, licenseKey,
    /// computerId, enabled and then either null or a boxed int.
    /// </summary>
    public string CreateLicenseKey(ProductContext context, string productName, string licenseKey, string computerId, bool enabled, System.Nullable<int> limit)
    {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie`bVB", new object[] {
                    this,
                    context,
                    productName,
                    licenseKey,
                    computerId,
                    enabled,
                    limit});
    }

    public int GetRemainingCount(ProductContext context, string licenseKey)
    {
        // The same unboxing rule applies as in CheckLicenseValid: a null result throws instead of
        // giving 0. Unboxing needs the exact type int, so a boxed long would fail too.
        return (int)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie`tb/", new object[] {
                    this,
                    context,
                    licenseKey});
    }

    /// <summary>
    /// The array has ten elements. Each Nullable argument goes in as a null reference when it has
    /// no value, and otherwise as its boxed underlying type. For example, allowOffline = true is
    /// stored as a boxed bool. Null is therefore the only marker that separates "not given" from a
    /// real value.
    /// </summary>
    public void UpdateLicenseLimits(ProductContext context, string licenseKey, System.Nullable<int> maxAuthentications, System.Nullable<int> maxDeauthentications, System.Nullable<System.DateTime> expiryDate, System.Nullable<int> maxUsage, System.Nullable<int> usagePeriod, System.Nullable<bool> allowOffline, System.Nullable<bool> enabled)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7iea(g;", new object[] {
                    this,
                    context,
                    licenseKey,
                    maxAuthentications,
                    maxDeauthentications,
                    expiryDate,
                    maxUsage,
                    usagePeriod,
                    allowOffline,
                    enabled});
    }

    /// <summary>
    /// This takes the first four limits of UpdateLicenseLimits, in the same order, but sends its
    /// own key and a seven-element array. It does not call UpdateLicenseLimits.
    /// </summary>
    public void SetLicenseSchedule(ProductContext context, string licenseKey, System.Nullable<int> maxAuthentications, System.Nullable<int> maxDeauthentications, System.Nullable<System.DateTime> expiryDate, System.Nullable<int> maxUsage)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieWAAm", new object[] {
                    this,
                    context,
                    licenseKey,
                    maxAuthentications,
                    maxDeauthentications,
                    expiryDate,
                    maxUsage});
    }

    /// <summary>
    /// A narrower subset again: only the two count limits, in a five-element array of this,
    /// context, licenseKey, maxAuthentications and maxDeauthentications.
    /// </summary>
    public void SetUsageLimits(ProductContext context, string licenseKey, System.Nullable<int> maxAuthentications, System.Nullable<int> maxDeauthentications)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieWSP1", new object[] {
                    this,
                    context,
                    licenseKey,
                    maxAuthentications,
                    maxDeauthentications});
    }

    /// <summary>
    /// The doubled backslash in the key literal is a C# escape, so the string holds a single
    /// backslash character. Keep that in mind when comparing or editing the key.
    /// </summary>
    public void SetLicenseExpiry(ProductContext context, string licenseKey, System.Nullable<System.DateTime> expiryDate)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieW\\V%", new object[] {
                    this,
                    context,
                    licenseKey,
                    expiryDate});
    }

    /// <summary>
    /// Here licenseKey comes before productName in the array, following this signature.
    /// GetSessionToken and CreateLicenseKey put productName first.
    /// </summary>
    public void SaveProductName(ProductContext context, string licenseKey, string productName)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie`>=+", new object[] {
                    this,
                    context,
                    licenseKey,
                    productName});
    }

    /// <summary>
    /// The array has three elements: this, context and licenseKey.
    /// </summary>
    public void RemoveLicense(ProductContext context, string licenseKey)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieXb=/", new object[] {
                    this,
                    context,
                    licenseKey});
    }

    /// <summary>
    /// ActivateProduct and RegisterProduct take the same parameters and build identically shaped
    /// arrays. Only their key strings separate them, so swapping the keys would swap the calls
    /// without any compile error.
    /// </summary>
    public void ActivateProduct(ProductContext context, string licenseKey, string authenticationData)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie`PIN", new object[] {
                    this,
                    context,
                    licenseKey,
                    authenticationData});
    }

    public void RegisterProduct(ProductContext context, string licenseKey, string authenticationData)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie_o'W", new object[] {
                    this,
                    context,
                    licenseKey,
                    authenticationData});
    }

    /// <summary>
    /// The same three-element shape as RemoveLicense, under a different key.
    /// </summary>
    public void ResetProduct(ProductContext context, string licenseKey)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieXkBp", new object[] {
                    this,
                    context,
                    licenseKey});
    }

    /// <summary>
    /// The only argument here that is not a primitive or string is the locator. The result is cast
    /// as a reference conversion, so null passes through and any object that does not implement
    /// IRsaCipher throws InvalidCastException.
    /// </summary>
    public IRsaCipher ResolveSession(ScopedServiceLocator locator, IRsaCipher cipher)
    {
        return (IRsaCipher)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ieXtG:", new object[] {
                    this,
                    locator,
                    cipher});
    }

    /// <summary>
    /// data goes into the array as the same array reference, not a copy. Element order is this,
    /// serverCipher, clientCipher, keyVault, data.
    /// </summary>
    public void StoreSignedRecord(IRsaCipher serverCipher, IRsaCipher clientCipher, IKeyVault keyVault, byte[] data)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieX4rY", new object[] {
                    this,
                    serverCipher,
                    clientCipher,
                    keyVault,
                    data});
    }

    /// <summary>
    /// since, start and count are boxed after the two ciphers. The returned XmlTextReader is
    /// IDisposable, and nothing in this method closes it.
    /// </summary>
    public System.Xml.XmlTextReader ReadRecordXml(IRsaCipher serverCipher, IRsaCipher clientCipher, System.DateTime since, int start, int count)
    {
        return (System.Xml.XmlTextReader)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ieXG*r", new object[] {
                    this,
                    serverCipher,
                    clientCipher,
                    since,
                    start,
                    count});
    }

    /// <summary>
    /// This has the same parameter list and array layout as StoreSignedRecord; only the key string
    /// differs.
    /// </summary>
    public void UploadSignedRecord(IRsaCipher serverCipher, IRsaCipher clientCipher, IKeyVault keyVault, byte[] data)
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieX>$L", new object[] {
                    this,
                    serverCipher,
                    clientCipher,
                    keyVault,
                    data});
    }

    /// <summary>
    /// From here on, methods call the service directly through Invoke instead of the routed calls
    /// above. The attribute supplies the SOAPAction header. It also wraps the parameters in an
    /// element named after the operation in the service namespace, and makes each base64Binary byte
    /// array travel as base64 text.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/Authenticate", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] Authenticate(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        // Invoke looks the operation up by this name string in the proxy's reflected metadata, so
        // the string must equal the C# method name. It then serializes the array, posts it and
        // blocks until the response arrives. A SOAP fault is raised as SoapException and a
        // transport failure as WebException.
        object[] results = this.Invoke("Authenticate", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        // results[0] holds the deserialized return element. When the response carries no such
        // element it is null, so the caller must allow for a null array.
        return ((byte[])(results[0]));
    }

    /// <summary>
    /// There is no return attribute here, since a bool travels as a plain XML boolean rather than
    /// base64.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/Deauthenticate", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool Deauthenticate(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("Deauthenticate", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        // Unboxing results[0] to bool throws if the response held no value, instead of yielding
        // false.
        return ((bool)(results[0]));
    }

    /// <summary>
    /// This has the same three request parts and byte-array result as Authenticate; only the
    /// operation name and SOAPAction differ.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/GetProductInfo", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] GetProductInfo(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("GetProductInfo", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        return ((byte[])(results[0]));
    }

    /// <summary>
    /// The element name on the wire defaults to this method name, while the SOAPAction comes from
    /// the attribute. Renaming the method therefore changes the message even if the attribute is
    /// left alone.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/GetAuthenticationData", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] GetAuthenticationData(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("GetAuthenticationData", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        return ((byte[])(results[0]));
    }

    /// <summary>
    /// Declaring DateTime? lets the serializer return an absent or nil value as null rather than as
    /// a default date.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/GetExpiryDate", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public System.Nullable<System.DateTime> GetExpiryDate(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("GetExpiryDate", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        // The cast from object to DateTime? accepts null, so unlike the bool and int operations an
        // empty result does not throw here.
        return ((System.Nullable<System.DateTime>)(results[0]));
    }

    /// <summary>
    /// This has the same shape as Authenticate, returning the result bytes as base64.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/Reauthenticate", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] Reauthenticate(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("Reauthenticate", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        return ((byte[])(results[0]));
    }

    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/IsAuthenticated", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public bool IsAuthenticated(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("IsAuthenticated", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        // As in Deauthenticate, a missing value throws on unboxing.
        return ((bool)(results[0]));
    }

    /// <summary>
    /// The XML int in the response is deserialized to a boxed int, which the next cast unboxes.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/RemainingAuthentications", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public int RemainingAuthentications(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs)
    {
        object[] results = this.Invoke("RemainingAuthentications", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs});
        // results[0] must be a boxed int; null throws NullReferenceException here rather than
        // reading as zero.
        return ((int)(results[0]));
    }

    /// <summary>
    /// This and the five operations after it, through DeleteLicenseKey, add signature as a fourth
    /// base64 element after encryptedArgs. Being void, they ignore the array Invoke returns, so
    /// success means only that no exception was thrown.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/SetAuthenticationLimits", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void SetAuthenticationLimits(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("SetAuthenticationLimits", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The same four-part void shape as SetAuthenticationLimits, under the SetExpiryDate operation.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/SetExpiryDate", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void SetExpiryDate(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("SetExpiryDate", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The same four-part void shape; the parts go in the order productName, sessionKey,
    /// encryptedArgs, signature.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/DeactivateAuthentication", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void DeactivateAuthentication(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("DeactivateAuthentication", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The same four-part void shape, sent as the DeactivateLicenseKey operation.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/DeactivateLicenseKey", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void DeactivateLicenseKey(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("DeactivateLicenseKey", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The same four-part void shape, sent as the SetAuthenticationData operation.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/SetAuthenticationData", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void SetAuthenticationData(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("SetAuthenticationData", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The same four-part void shape, sent as the DeleteAuthentication operation.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/DeleteAuthentication", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void DeleteAuthentication(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("DeleteAuthentication", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// The last four-part void operation in the group that starts at SetAuthenticationLimits.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/DeleteLicenseKey", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void DeleteLicenseKey(string productName, string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("DeleteLicenseKey", new object[] {
                    productName,
                    sessionKey,
                    encryptedArgs,
                    signature});
    }

    /// <summary>
    /// This drops productName, so only sessionKey, encryptedArgs and signature are sent. The result
    /// comes back as base64 bytes, and null when the response has no return element.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/GetAuthenticationRecords", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    [return: System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")]
    public byte[] GetAuthenticationRecords(string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedArgs, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        object[] results = this.Invoke("GetAuthenticationRecords", new object[] {
                    sessionKey,
                    encryptedArgs,
                    signature});
        return ((byte[])(results[0]));
    }

    /// <summary>
    /// The second parameter is named encryptedData rather than encryptedArgs. With wrapped literal
    /// style, each parameter name is its element name on the wire, so renaming it changes the
    /// message.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/UploadAuthenticationRecords", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void UploadAuthenticationRecords(string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedData, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("UploadAuthenticationRecords", new object[] {
                    sessionKey,
                    encryptedData,
                    signature});
    }

    /// <summary>
    /// This is the only operation that sends a single plain string, with no session key or byte
    /// data, and gets a string back.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/ExchangeConfigurationKeys", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public string ExchangeConfigurationKeys(string licenseTrackerKey)
    {
        // The array holds just licenseKey's counterpart, licenseTrackerKey. results[0] is cast as
        // a reference, so a missing value comes back as null.
        object[] results = this.Invoke("ExchangeConfigurationKeys", new object[] {
                    licenseTrackerKey});
        return ((string)(results[0]));
    }

    /// <summary>
    /// This uses the same three-part shape and encryptedData element name as
    /// UploadAuthenticationRecords, under its own operation name and SOAPAction.
    /// </summary>
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://infralution.com/webservices/Configure", RequestNamespace = "http://infralution.com/webservices", ResponseNamespace = "http://infralution.com/webservices", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void Configure(string sessionKey, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] encryptedData, [System.Xml.Serialization.XmlElementAttribute(DataType = "base64Binary")] byte[] signature)
    {
        this.Invoke("Configure", new object[] {
                    sessionKey,
                    encryptedData,
                    signature});
    }

    /// <summary>
    /// The method is static, so its array has no proxy element, only keyVault and bytes. The
    /// instance wrappers above always put this first.
    /// </summary>
    private static string HashBytes(IKeyVault keyVault, byte[] bytes)
    {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie[F)T", new object[] {
                    keyVault,
                    bytes});
    }

    /// <summary>
    /// This runs from the constructor. Like the other routed calls, its array starts with this,
    /// which here is the only element.
    /// </summary>
    private void InitializeComponent()
    {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7iec\"+h", new object[] {
                    this});
    }
}
