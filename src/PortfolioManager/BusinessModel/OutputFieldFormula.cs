/*
 * Computes one output field's value by evaluating a formula query against a dictionary of named
 * parameters. Any change to the dictionary, whether an entry is added, removed or reassigned,
 * resets the cached result and raises a property change for CalculatedOutput. The formula itself
 * is evaluated lazily, only when CalculatedOutput is read after that reset. BeginParameterUpdate
 * and EndParameterUpdate bracket a batch of parameter changes so that the batch ends in a single
 * recalculation.
 */
using System.Collections.Specialized;
using System.Linq.Expressions;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// BusinessModel for the OutputFieldFormulaObject.
    /// </summary>
    public class OutputFieldFormula : BusinessModelMember
    {
        private readonly OutputFieldFormulaObject _outputFieldFormulaObject;
        private ObservableDictionary<string, object> _parameters;

        /// <summary>
        /// Built once from the stored formula object and then adapted to this output field, so
        /// every evaluation runs against the same query.
        /// </summary>
        private FormulaQuery _formula;
        /// <summary>
        /// Holds the last evaluation result until Reset is called; CalculateOutput runs again only
        /// on the next read of Value.
        /// </summary>
        private DeferredValue<Result<object>> _calculatedOutput;

        public OutputFieldFormula(IBusinessModelState businessModelState, OutputFieldFormulaObject outputFieldFormulaObject) : base(businessModelState)
        {
            _outputFieldFormulaObject = outputFieldFormulaObject;

            InitializeOutputFieldFormula();
        }

        private void InitializeOutputFieldFormula()
        {
            _formula = new FormulaQuery(BusinessModelState, OutputFieldFormulaObject.FormulaObject);
            _formula.UpdateForOutputField(OutputFieldFormulaObject);

            Parameters = new ObservableDictionary<string, object>(true);

            // Two hooks are needed: CollectionChanged covers structural changes, and the notifier
            // is what catches changes to the value behind an existing key.
            Parameters.CollectionChanged += OnParametersChanged;
            Parameters.AddNotifier(OnParameterChanged);

            _calculatedOutput = new DeferredValue<Result<object>>(CalculateOutput);
        }

        /// <summary>
        /// Detaches both hooks, so parameter writes made after this call trigger no recalculation;
        /// it must be paired with EndParameterUpdate, or the output keeps its stale value.
        /// </summary>
        public void BeginParameterUpdate()
        {
            Parameters.CollectionChanged -= OnParametersChanged;
            Parameters.RemoveNotifier(OnParameterChanged);
        }

        /// <summary>
        /// Reattaches both hooks and recalculates once for the whole batch; calling it without a
        /// preceding BeginParameterUpdate would attach the CollectionChanged handler a second time,
        /// so each later change would be handled twice.
        /// </summary>
        public void EndParameterUpdate()
        {
            Parameters.CollectionChanged += OnParametersChanged;
            Parameters.AddNotifier(OnParameterChanged);

            CalculateOutputFieldValue();
        }

        private void OnParametersChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            CalculateOutputFieldValue();
        }

        private void OnParameterChanged(object sender, ValueChangedArgs valueChangedArgs)
        {
            CalculateOutputFieldValue();
        }

        /// <summary>
        /// Reset drops the cached result before the notification goes out, so a listener that reads
        /// the value from the getter forces a fresh evaluation with the current parameters.
        /// </summary>
        private void CalculateOutputFieldValue()
        {
            _calculatedOutput.Reset();

            RaisePropertyChanged(GetCalculatedOutputPropertyName, new PropertyGetter<Result<object>>(CalculatedOutput));
        }

        public OutputFieldFormulaObject OutputFieldFormulaObject => _outputFieldFormulaObject;

        public string Category => OutputFieldFormulaObject.Category;

        public string Name => OutputFieldFormulaObject.Name;

        public bool IsEnabled => OutputFieldFormulaObject.IsEnabled;

        public int Order => OutputFieldFormulaObject.Order;

        public ObservableDictionary<string, object> Parameters { get => _parameters; private set => _parameters = value; }

        public Result<object> CalculatedOutput { get => _calculatedOutput.Value; }

        /// <summary>
        /// Two instances are equal only when their runtime types match exactly and both wrap a
        /// formula object with the same type-safe ID; a subclass instance never equals a base
        /// instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            var otherOutputFieldFormula = (OutputFieldFormula) obj;

            return OutputFieldFormulaObject.TypeSafeOutputFieldFormulaObjectID == otherOutputFieldFormula.OutputFieldFormulaObject.TypeSafeOutputFieldFormulaObjectID;
        }

        public override int GetHashCode()
        {
            return OutputFieldFormulaObject.Oid.GetHashCode();
        }

        /// <summary>
        /// A value result is converted by FormulaValueConverter and wrapped, while any other result
        /// type returns the formula's error, so the caller gets either a value or an error and
        /// never an exception from this method.
        /// </summary>
        private Result<object> CalculateOutput()
        {
            var formulaResult = _formula.Evaluate(Parameters);

            if (formulaResult.ResultType == FormulaResultType.Value)
            {
                return ValueResult.Wrap<object>(FormulaValueConverter.ToObject(formulaResult.Value));
            }

            return formulaResult.Error;
        }

        private string GetCalculatedOutputPropertyName() => GetPropertyName(() => CalculatedOutput);
    }
}
