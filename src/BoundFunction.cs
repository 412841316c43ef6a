/// <summary>
/// Binds a target function and a list of leading arguments, then passes calls and expression
/// creation on to the target with those arguments joined to the caller's arguments.
/// </summary>
internal sealed class BoundFunction : FunctionBase, IExpressionCombiner {
    private FormulaValue primaryTarget;
    private FormulaValue secondaryTarget;
    private FormulaValue[] items;
    public BoundFunction(Context context) : base(context, null, context.Category, false) {
    }
    public FormulaValue GetPrimaryTarget() {
        return primaryTarget;
    }
    public void SetPrimaryTarget(FormulaValue a) {
        this.primaryTarget = a;
    }
    public FormulaValue GetSecondaryTarget() {
        return secondaryTarget;
    }
    public void SetSecondaryTarget(FormulaValue a) {
        this.secondaryTarget = a;
    }
    public FormulaValue[] GetItems() {
        return items;
    }
    public void SetItems(FormulaValue[] a) {
        this.items = a;
    }
    public override FormulaValue Invoke(FormulaValue @this, FormulaValue[] selfConstructorArgs) {
        // Concat keeps every value, so all call arguments are passed after the bound items,
        // duplicates included. Bound items come first. A target that is not a
        // FunctionBase goes to OnInvokeTargetMismatch.
        return GetPrimaryTarget().As<FunctionBase>(OnInvokeTargetMismatch)
                    .Invoke(GetSecondaryTarget(), System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(GetItems(), selfConstructorArgs)));
    }
    public FormulaExpression Create(FormulaValue[] constructorArgs) {
        // Uses the same Concat rule as Invoke, but checks the target against IExpressionCombiner
        // and leaves out the secondary target.
        return GetPrimaryTarget().As<IExpressionCombiner>(OnCreateTargetMismatch).Create(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(GetItems(), constructorArgs)));
    }
    public override bool HasLoop(FormulaValue condition) {
        // Matching is passed on to the primary target only.
        return GetPrimaryTarget().As<FunctionBase>(OnMatchTargetMismatch).HasLoop(condition);
    }
    /// <summary>
    /// Each mismatch handler throws with this node's definition text, so As never goes on with a
    /// target of the wrong type.
    /// </summary>
    private void OnInvokeTargetMismatch(FormulaValue obj) {
        throw new ErrorDetailException(GetDefinition().Describe());
    }
    private void OnCreateTargetMismatch(FormulaValue obj) {
        throw new ErrorDetailException(GetDefinition().Describe());
    }
    private void OnMatchTargetMismatch(FormulaValue obj) {
        throw new ErrorDetailException(GetDefinition().Describe());
    }
}
