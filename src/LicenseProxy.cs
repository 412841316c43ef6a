/*
 * Derives from LicenseProvider and exposes a licensing API whose bodies mostly do no work in
 * place: each forwarding method packs this and its arguments into an object array and passes it,
 * with its own string key, to ResourceProvider.qhi(). Methods with a result call gli and cast the
 * returned object to the declared type; void ones call gmi. The constructors only hand their
 * arguments to a private Initialize overload, which forwards them the same way. Code that does run
 * here is limited to two field getters, the compare-and-swap add and remove of the validation
 * handler, and the copy-back of ref arguments in the two InitializeDefaults helpers.
 */
using System;
using System.ComponentModel;
using System.Threading;

public partial class LicenseProxy : LicenseProvider {
    /// <summary>
    /// Static and readonly, so only the static constructor or a field initializer can assign it.
    /// </summary>
    private readonly static byte[] keyBytes;

    /// <summary>
    /// Returned unchanged by GetLicensedComponent; the constructors pass their context on to
    /// Initialize rather than storing it here.
    /// </summary>
    private ProductContext context;

    private string message;

    private Thread worker;

    private EventWaitHandle signal;

    /// <summary>
    /// Plain bool read directly by GetIsValidated with no lock or volatile read, so a reader on
    /// another thread gets no ordering guarantee against whatever writes it.
    /// </summary>
    private bool isValidated;

    /// <summary>
    /// Multicast delegate list, null when there are no subscribers; AddValidationHandler and
    /// RemoveValidationHandler replace it by compare-and-swap, so concurrent subscribers do not
    /// lose each other's updates.
    /// </summary>
    private StatusChangedHandler validationHandler;

    /// <summary>
    /// Does nothing but pass all three arguments to the ProductContext overload of Initialize.
    /// </summary>
    public LicenseProxy(ProductContext context, string value, bool flag) {
        this.Initialize(context, value, flag);
    }

    /// <summary>
    /// Same as the other constructor but takes the context as a string, so overload resolution
    /// picks the string Initialize.
    /// </summary>
    public LicenseProxy(string contextType, string value, bool flag) {
        this.Initialize(contextType, value, flag);
    }

    /// <summary>
    /// Runs once, before the first instance is made or any static member is used; it passes null
    /// instead of an argument array, so no this is sent. If the call throws, the type is left
    /// unusable and later uses raise TypeInitializationException.
    /// </summary>
    static LicenseProxy() {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeIgCE", null);
    }

    public bool GetIsValidated() {
        return this.isValidated;
    }

    public ProductContext GetLicensedComponent() {
        return this.context;
    }

    /// <summary>
    /// index is boxed into the array; the result is cast to string, so a null result comes back as
    /// null while a non-string result throws InvalidCastException.
    /// </summary>
    public virtual string QueryStringByIndex(string text, int index) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeK<DU", new object[3] {
                this,
                text,
                index
            });
    }

    /// <summary>
    /// Layout shared by every forwarding method below: this sits at index 0 and the parameters
    /// follow in declaration order, so reordering the array entries changes what the keyed target
    /// receives at each index.
    /// </summary>
    public virtual DisposableConnection LoadCheck(string name) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJZt-", new object[2] {
                this,
                name
            });
    }

    public virtual DisposableConnection ComposeCheck(string name, string caption, string text) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeHORk", new object[4] {
                this,
                name,
                caption,
                text
            });
    }

    public virtual DisposableConnection FindCheck(string name, string caption) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeHXW]", new object[3] {
                this,
                name,
                caption
            });
    }

    public virtual DisposableConnection ValidateCheck(string name, string text) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeHa^\\", new object[3] {
                this,
                name,
                text
            });
    }

    public virtual DisposableConnection ReadCheck(string caption) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJd&K", new object[2] {
                this,
                caption
            });
    }

    /// <summary>
    /// SecurityCritical marks this method, like the others carrying it, as security-critical under
    /// the .NET transparency model; it changes nothing in the forwarding itself.
    /// </summary>
    [System.Security.SecurityCritical]
    public DisposableConnection BuildCheck(string name, string caption) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeH=EU", new object[3] {
                this,
                name,
                caption
            });
    }

    [System.Security.SecurityCritical]
    public DisposableConnection GetCheck(string caption) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJd$V", new object[2] {
                this,
                caption
            });
    }

    [System.Security.SecurityCritical]
    public DisposableConnection ApplyCheck(DisposableConnection check, string caption, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeI:%;", new object[4] {
                this,
                check,
                caption,
                isIgnore
            });
    }

    [System.Security.SecurityCritical]
    public DisposableConnection SetCheckEnabled(DisposableConnection check, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeI'oB", new object[3] {
                this,
                check,
                isIgnore
            });
    }

    [System.Security.SecurityCritical]
    public DisposableConnection ParseCheck(string name) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJm,.", new object[2] {
                this,
                name
            });
    }

    /// <summary>
    /// MergeCheck and MergeCheckFlag differ only by the caption argument and each has its own key,
    /// so their four- and three-entry arrays go to different targets.
    /// </summary>
    public DisposableConnection MergeCheck(DisposableConnection check, string caption, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeIU7^", new object[4] {
                this,
                check,
                caption,
                isIgnore
            });
    }

    public DisposableConnection MergeCheckFlag(DisposableConnection check, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeI1!$", new object[3] {
                this,
                check,
                isIgnore
            });
    }

    public DisposableConnection LookupCheck(string name) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJm*Y", new object[2] {
                this,
                name
            });
    }

    /// <summary>
    /// Returns AesKeyHolder rather than a connection; as a reference-type cast, a null result
    /// passes through as null.
    /// </summary>
    public virtual AesKeyHolder ConvertCheck(DisposableConnection check) {
        return (AesKeyHolder)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeMPm^", new object[2] {
                this,
                check
            });
    }

    public virtual AesKeyHolder DeriveKey(DisposableConnection check) {
        return (AesKeyHolder)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeMc$o", new object[2] {
                this,
                check
            });
    }

    public void AddValidationHandler(StatusChangedHandler handler) {
        // Snapshot of the current list; the loop retries until no other thread has replaced the
        // field between this read and the swap.
        StatusChangedHandler current = this.validationHandler;
        StatusChangedHandler previous;
        do {
            previous = current;
            // Delegate.Combine builds a new list and leaves previous untouched; when previous is
            // null it yields handler itself, so the first subscriber needs no special case.
            StatusChangedHandler combined = (StatusChangedHandler)Delegate.Combine(previous, handler);
            // CompareExchange stores combined only if the field still equals previous, and returns
            // what it found. Example: A reads list L, B swaps in L+h2, A's exchange finds L+h2 and
            // returns it; that differs from L, so A loops and combines onto L+h2 instead of
            // dropping h2.
            current = Interlocked.CompareExchange(ref this.validationHandler, combined, previous);
        } while ((object)current != (object)previous);
    }

    public void RemoveValidationHandler(StatusChangedHandler handler) {
        StatusChangedHandler current = this.validationHandler;
        StatusChangedHandler previous;
        do {
            previous = current;
            // Delegate.Remove drops the last occurrence of handler; removing the only subscriber
            // yields null, and a handler not in the list yields previous unchanged, so the
            // exchange succeeds without altering anything.
            StatusChangedHandler remaining = (StatusChangedHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref this.validationHandler, remaining, previous);
        } while ((object)current != (object)previous);
    }

    /// <summary>
    /// delay and interval are boxed TimeSpan values at indices 1 and 2, after this.
    /// </summary>
    [System.Security.SecurityCritical]
    public void ScheduleRefresh(TimeSpan delay, TimeSpan interval) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeNMMN", new object[3] {
                this,
                delay,
                interval
            });
    }

    [System.Security.SecurityCritical]
    public void Refresh() {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeN_[?", new object[1] {
                this
            });
    }

    /// <summary>
    /// SetActive and Activate use different keys; Activate sends only this, so it carries no on/off
    /// value.
    /// </summary>
    public void SetActive(bool isActive) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeMu/r", new object[2] {
                this,
                isActive
            });
    }

    public void Activate() {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeN_Z0", new object[1] {
                this
            });
    }

    public virtual DisposableConnection EvaluateCheck(DisposableConnection check, string caption, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeHsiR", new object[4] {
                this,
                check,
                caption,
                isIgnore
            });
    }

    public DisposableConnection EvaluateCheckFlag(DisposableConnection check, bool isIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeI0t4", new object[3] {
                this,
                check,
                isIgnore
            });
    }

    public DisposableConnection EvaluateCheckItem(DisposableConnection check) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeN)6o", new object[2] {
                this,
                check
            });
    }

    public virtual string GetDisplayText(string text) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeN)4n", new object[2] {
                this,
                text
            });
    }

    public virtual string GetMessage(string text) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeN2<s", new object[2] {
                this,
                text
            });
    }

    public virtual LicenseRecord LoadBundle(string name) {
        return (LicenseRecord)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeKia@", new object[2] {
                this,
                name
            });
    }

    /// <summary>
    /// Takes the same LicenseContext and Type kinds that GetLicense receives, plus a check; the
    /// result must be a PayloadLoader or null, or the cast throws.
    /// </summary>
    public virtual PayloadLoader CreateLicenseInstance(DisposableConnection check, LicenseContext licenseContext, Type type) {
        return (PayloadLoader)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeKEK)", new object[4] {
                this,
                check,
                licenseContext,
                type
            });
    }

    public virtual PayloadLoader CreateLicenseFromCheck(DisposableConnection check) {
        return (PayloadLoader)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeLT7@", new object[2] {
                this,
                check
            });
    }

    [System.Security.SecurityCritical]
    public virtual DisposableConnection BuildCheckState(bool isIgnore, bool useIsIgnore) {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeLT6'", new object[3] {
                this,
                isIgnore,
                useIsIgnore
            });
    }

    [System.Security.SecurityCritical]
    public virtual DisposableConnection GetCheckState() {
        return (DisposableConnection)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie^i@0", new object[1] {
                this
            });
    }

    /// <summary>
    /// Override of LicenseProvider.GetLicense, the method LicenseManager calls to validate a
    /// licensed type; all five values go to the target, allowExceptions boxed as bool, and the
    /// result must be a License or null.
    /// </summary>
    public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
        return (License)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie^rD_", new object[5] {
                this,
                context,
                type,
                instance,
                allowExceptions
            });
    }

    /// <summary>
    /// SaveCheck, PersistCheck and DisposeCheck each take one check and return nothing; they differ
    /// only by key, so the method a caller picks decides which target runs.
    /// </summary>
    public virtual void SaveCheck(DisposableConnection check) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie^N,`", new object[2] {
                this,
                check
            });
    }

    public virtual void PersistCheck(DisposableConnection check) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie_SjV", new object[2] {
                this,
                check
            });
    }

    public virtual void Save() {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeMu1I", new object[1] {
                this
            });
    }

    public virtual string GetIdentifier() {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie_A]Q", new object[1] {
                this
            });
    }

    public virtual AesKeyHolder FetchBundle(string name) {
        return (AesKeyHolder)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie]$-.", new object[2] {
                this,
                name
            });
    }

    public virtual string GetName() {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie_A\\f", new object[1] {
                this
            });
    }

    public virtual void DisposeCheck(DisposableConnection check) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie_&Kb", new object[2] {
                this,
                check
            });
    }

    public virtual string GetCheckText(DisposableConnection check) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie\\Tkf", new object[2] {
                this,
                check
            });
    }

    // The hidden code's result is typed by an obfuscated name no file defines; nothing reads it.
    public virtual object GetInfo() {
        return ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie]l]X", new object[1] {
                this
            });
    }

    protected virtual string GetDefaultText() {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie\\p&N", new object[1] {
                this
            });
    }

    protected virtual string GetDescriptionFor(DisposableConnection check) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie\\g\"t", new object[2] {
                this,
                check
            });
    }

    protected virtual string GetSummaryFor(DisposableConnection check) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie]cW-", new object[2] {
                this,
                check
            });
    }

    protected virtual void WriteEntry(string message, string caption) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeI^>\"", new object[3] {
                this,
                message,
                caption
            });
    }

    protected virtual string FormatEntry(string message) {
        return (string)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeN;A#", new object[2] {
                this,
                message
            });
    }

    /// <summary>
    /// Unboxes the result to bool, so a null or non-bool return throws instead of reading as false.
    /// </summary>
    protected virtual bool IsEnabled() {
        return (bool)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "dEp@jeJ$R%", new object[1] {
                this
            });
    }

    private void OnSerializationError(SerializationHelperException error) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ie]HD_", new object[2] {
                this,
                error
            });
    }

    [System.Security.SecurityCritical]
    private TimeSpan GetDelay(TimeSpan interval) {
        // TimeSpan is a value type, so a null result makes this unbox throw rather than yield
        // TimeSpan.Zero.
        return (TimeSpan)ResourceProvider.qhi().gli(ResourceProvider.qhk(), "d*U7ie]ZR!", new object[2] {
                this,
                interval
            });
    }

    /// <summary>
    /// Its single object parameter gives it the shape of System.Threading.TimerCallback; state is
    /// forwarded as is.
    /// </summary>
    [System.Security.SecurityCritical]
    private void OnTimerElapsed(object state) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "d*U7ieb@[5", new object[2] {
                this,
                state
            });
    }

    /// <summary>
    /// Called from the first constructor; flag is boxed so the target receives it as an object.
    /// </summary>
    private void Initialize(ProductContext context, string value, bool flag) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeJ6]\"", new object[4] {
                this,
                context,
                value,
                flag
            });
    }

    /// <summary>
    /// Carries ref parameters across an object-array call: the three ref values go in at indices 0
    /// to 2, the two defaults at 3 and 4.
    /// </summary>
    private static void InitializeDefaults(ref ProductContext context, ref string value, ref bool flag, ProductContext defaultContext, string defaultValue) {
        object[] args = new object[5] {
                context,
                value,
                flag,
                defaultContext,
                defaultValue
            };
        try {
            // Any entries the call replaces in args are how new values reach the caller's
            // variables.
            ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeJ?b4", args);
        }
        finally {
            // Inside finally, so the caller's variables take whatever args holds at indices 0 to 2
            // even when the call throws; entries left alone restore the old values, and the
            // defaults at 3 and 4 are never copied back.
            context = (ProductContext)args[0];
            value = (string)args[1];
            // args[2] must hold a boxed bool, as unboxing anything else throws.
            flag = (bool)args[2];
        }
    }

    private void Initialize(string contextType, string value, bool flag) {
        ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeJHhn", new object[4] {
                this,
                contextType,
                value,
                flag
            });
    }

    /// <summary>
    /// Same copy-back scheme as the ProductContext overload, with the context carried as a string.
    /// </summary>
    private static void InitializeDefaults(ref string contextType, ref string value, ref bool flag, string defaultContextType, string defaultValue) {
        object[] args = new object[5] {
                contextType,
                value,
                flag,
                defaultContextType,
                defaultValue
            };
        try {
            ResourceProvider.qhi().gmi(ResourceProvider.qhk(), "dEp@jeJHg^", args);
        }
        finally {
            contextType = (string)args[0];
            value = (string)args[1];
            flag = (bool)args[2];
        }
    }
}
