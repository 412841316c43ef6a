/*
 * Runs a small state machine over a stack of pushed keys. FindIndex pushes a key and UpdateState
 * pops one. ApplyPeriod looks for a cached item whose position lies inside the period and whose
 * condition holds. It then asks the registered handlers for a new ConvertedValue and records the
 * stack depth when a calculation state is entered. UpdateState uses that depth to return the state
 * to NotCalculated. Handler lists are changed with lock-free compare-exchange loops, and Reset
 * empties the stack and clears both the state and the depth.
 */
using System;
using System.Collections.Generic;

internal sealed class BusinessModelWatcher
{
    private ConvertedValue tickerState;
    /// <summary>
    /// Despite its name, this holds the key-stack depth recorded when a calculation state was
    /// entered, and UpdateState compares the current depth against it.
    /// </summary>
    private int tickerStatesHashCode;
    private readonly Context state;
    private readonly ReferenceCountedStack tickerKeys;
    private readonly System.Collections.Generic.List<CacheItem> tickerReferences;
    private ValueConverter3 TickerStateChanged_E;
    private ResultSelector TickerStateChangedEventArgsCalculator_E;

    internal BusinessModelWatcher(Context state)
    {
        this.state = state;
        this.tickerKeys = new ReferenceCountedStack();
        this.tickerReferences = new System.Collections.Generic.List<CacheItem>();
        // Starts every new instance with an empty stack, NotCalculated and depth 0.
        this.Reset();
    }

    public Context GetContext()
    {
        return this.state;
    }

    public INordelorList GetItemCache()
    {
        return this.tickerKeys;
    }

    public System.Collections.Generic.List<CacheItem> GetItems()
    {
        return this.tickerReferences;
    }

    public void AddChangedHandler(ValueConverter3 value)
    {
        ValueConverter3 tn;

        ValueConverter3 a = this.TickerStateChanged_E;

        // Retry loop: build the combined list from the snapshot tn and swap it in only if the
        // field still holds tn. If another thread changed it in between, CompareExchange returns
        // the newer value and the loop repeats with it.
        do
        {
            tn = a;
            ValueConverter3 b =
                (ValueConverter3)Delegate.Combine(tn, value);
            a = System.Threading.Interlocked.CompareExchange<ValueConverter3>(
                ref this.TickerStateChanged_E, b, tn);
        }
        while ((object)a != (object)tn);
    }

    public void RemoveChangedHandler(ValueConverter3 value)
    {
        ValueConverter3 tn;

        ValueConverter3 a = this.TickerStateChanged_E;

        // Same retry loop as AddChangedHandler but with Delegate.Remove, which leaves the list
        // unchanged when the handler was never added.
        do
        {
            tn = a;
            ValueConverter3 b =
                (ValueConverter3)Delegate.Remove(tn, value);
            a = System.Threading.Interlocked.CompareExchange<ValueConverter3>(
                ref this.TickerStateChanged_E, b, tn);
        }
        while ((object)a != (object)tn);
    }

    public void AddStateHandler(ResultSelector value)
    {
        ResultSelector tn;

        ResultSelector a = this.TickerStateChangedEventArgsCalculator_E;

        // Same compare-exchange loop, applied to the state-handler list.
        do
        {
            tn = a;
            ResultSelector b =
                (ResultSelector)Delegate.Combine(tn, value);
            a = System.Threading.Interlocked.CompareExchange<ResultSelector>(
                ref this.TickerStateChangedEventArgsCalculator_E, b, tn);
        }
        while ((object)a != (object)tn);
    }

    public void RemoveStateHandler(ResultSelector value)
    {
        ResultSelector tn;

        ResultSelector a = this.TickerStateChangedEventArgsCalculator_E;

        do
        {
            tn = a;
            ResultSelector b =
                (ResultSelector)Delegate.Remove(tn, value);
            a = System.Threading.Interlocked.CompareExchange<ResultSelector>(
                ref this.TickerStateChangedEventArgsCalculator_E, b, tn);
        }
        while ((object)a != (object)tn);
    }

    internal void Reset()
    {
        this.tickerKeys.Clear();
        this.tickerState = ConvertedValue.NotCalculated;
        this.tickerStatesHashCode = 0;
    }

    internal void UpdateState()
    {
        // Guards against popping an empty stack, so extra calls are harmless.
        if (this.tickerKeys.Count > 0)
        {
            this.tickerKeys.Pop();
        }

        // Example: InitialCalculationStarted recorded at depth 3 and the stack is at 3; the pop
        // leaves 2, which is below 3, so the state returns to NotCalculated and the depth becomes
        // 2.
        if (this.tickerState == ConvertedValue.InitialCalculationStarted && this.tickerKeys.Count < this.tickerStatesHashCode)
        {
            this.tickerStatesHashCode = this.tickerKeys.Count;
            this.tickerState = ConvertedValue.NotCalculated;
            return;
        }

        // Example: CalculationStarted recorded at depth 3 and the stack is at 4; the pop leaves 3,
        // which equals 3, so the calculation is finished.
        if (this.tickerState == ConvertedValue.CalculationStarted && this.tickerKeys.Count == this.tickerStatesHashCode)
        {
            this.tickerStatesHashCode = this.tickerKeys.Count;
            this.tickerState = ConvertedValue.NotCalculated;
        }
    }

    internal int FindIndex(Contract contract)
    {
        return this.tickerKeys.Push(contract);
    }

    internal void ApplyPeriod(ExpressionLeaf period)
    {
        if (period == null)
        {
            return;
        }

        // Kept so that the depth is only recorded on a transition out of NotCalculated.
        ConvertedValue initialState = this.tickerState;

        // The first matching item in list order decides; later matches are never examined.
        CacheItem tickerReference = System.Linq.Enumerable.FirstOrDefault(this.GetItems(), tc => this.IsInPeriod(period, tc));
        bool executed = false;

        if (tickerReference != null)
        {
            EvaluationContext evaluationContext = this.CreateEvaluationContext(period);
            ConvertedValue? newState = this.InvokeStateHandler(evaluationContext);
            if (newState != null)
            {
                this.tickerState = newState.Value;
                executed = true;
            }
        }

        // The changed handler is consulted only when the state handler gave no value and no
        // calculation is already underway.
        if (!executed && this.tickerState == ConvertedValue.NotCalculated)
        {
            EvaluationContext evaluationContext = this.CreateEvaluationContext(period);
            ConvertedValue? newState = this.InvokeChangedHandler(evaluationContext);
            if (newState != null)
            {
                this.tickerState = newState.Value;
            }
        }

        if (initialState == ConvertedValue.NotCalculated &&
            this.tickerState == ConvertedValue.InitialCalculationStarted)
        {
            this.tickerStatesHashCode = this.tickerKeys.Count;
            return;
        }

        // CalculationStarted survives only for a WrappedExpression whose uql is a ParseNode; any
        // other period drops back to NotCalculated with no depth recorded.
        if (initialState == ConvertedValue.NotCalculated &&
            this.tickerState == ConvertedValue.CalculationStarted)
        {
            WrappedExpression wrappedExpression = (object)period as WrappedExpression;

            if (wrappedExpression != null && wrappedExpression.uql is ParseNode)
            {
                this.tickerStatesHashCode = this.tickerKeys.Count;
                return;
            }

            this.tickerState = ConvertedValue.NotCalculated;
        }
    }

    private bool IsInPeriod(ExpressionLeaf period, CacheItem item)
    {
        // The item must not lie before the start: a greater first component qualifies, an equal one
        // needs a second component at or past the start's.
        if (!(item.GetLine() > period.Data.Start.Line || (item.GetLine() == period.Data.Start.Line && item.GetColumn() >= period.Data.Start.Column)))
        {
            return false;
        }

        // The end bound is inclusive as well. Example: with start (5,10) and end (7,2), item
        // (5,10) qualifies and item (7,3) does not.
        if (!(item.GetLine() < period.Data.End.Line || (item.GetLine() == period.Data.End.Line && item.GetColumn() <= period.Data.End.Column)))
        {
            return false;
        }

        // An empty condition counts as a match. Otherwise the condition is evaluated through the
        // context, and a non-boolean result throws instead of being treated as false.
        if (!string.IsNullOrEmpty(item.GetCondition()))
        {
            FormulaValue value = this.GetContext().las(item.GetCondition()).lba();

            if (value.IsBool())
            {
                return value.GetBool();
            }

            throw new Exception(ResourceStrings.Lookup(-467419725));
        }

        return true;
    }

    private EvaluationContext CreateEvaluationContext(ExpressionLeaf period)
    {
        EvaluationContext context = new EvaluationContext();

        context.xyx(period);

        context.xyv(this.tickerKeys);

        // The two value dictionaries are set only when both lag() and its uow() return non-null;
        // the period and key stack are always set.
        if (this.GetContext().lag() != null && this.GetContext().lag().uow() != null)
        {
            ExecutionScope scope = this.GetContext().lag().uow();

            context.xyz(CollectParentValues(scope));

            context.xzb(CollectScopeChainValues(scope));
        }

        return context;
    }

    /// <summary>
    /// Reads only the given scope, unlike CollectScopeChainValues, which walks the whole chain.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, FormulaValue> CollectParentValues(ExecutionScope scope)
    {
        System.Collections.Generic.Dictionary<string, FormulaValue> dic = new System.Collections.Generic.Dictionary<string, FormulaValue>();

        if (scope != null)
        {
            if (scope.vsq() != null)
            {
                BusinessModelWatcher.AddScopeValues(scope, dic);
            }
        }

        return dic;
    }

    private static System.Collections.Generic.Dictionary<string, FormulaValue> CollectScopeChainValues(ExecutionScope scope)
    {
        System.Collections.Generic.Dictionary<string, FormulaValue> dic = new System.Collections.Generic.Dictionary<string, FormulaValue>();

        // Walks outward through vsr() and stops at a null scope or at a scope whose vsq() is null.
        // Because earlier names are kept, the nearest scope wins: if scope A has x and its parent
        // B has x and y, x comes from A and y from B.
        for (ExecutionScope tn = scope; tn != null && tn.vsq() != null; tn = tn.vsr())
        {
            BusinessModelWatcher.AddScopeValues(tn, dic);
        }

        return dic;
    }

    private static void AddScopeValues(ExecutionScope scope, System.Collections.Generic.Dictionary<string, FormulaValue> dic)
    {
        string[] valueNames = scope.vsq().__n6e4cc823a4b21488dd1bd3c2();

        for (int i = 0; i < valueNames.Length; i++)
        {
            string valueName = valueNames[i];

            // Skipping names already present keeps the nearer scope's value and stops
            // Dictionary.Add from throwing on a repeated name.
            if (!dic.ContainsKey(valueName))
            {
                scope.vsq().__neecbaeb40bf7c07175e19220(valueName, false).TryCast<IFunctionInvoker>(value => dic.Add(valueName, value));
            }
        }
    }

    private ConvertedValue? InvokeChangedHandler(EvaluationContext evaluationContext)
    {
        // Reading the field once into a local means a concurrent removal cannot null it between
        // the check and the call. A multicast delegate returns the last handler's result, and null
        // means no handler is registered.
        ValueConverter3 ev = this.TickerStateChanged_E;

        if (ev != null)
        {
            return ev.Invoke(this, evaluationContext);
        }

        return null;
    }

    private ConvertedValue? InvokeStateHandler(EvaluationContext evaluationContext)
    {
        ResultSelector ev = this.TickerStateChangedEventArgsCalculator_E;

        if (ev != null)
        {
            return ev.Invoke(this, evaluationContext);
        }

        return null;
    }
}
