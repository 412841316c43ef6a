/*
 * Computes a user-defined grid column's value by evaluating its formula against a dictionary of
 * named parameters. A FormulaQuery is built from the column's FormulaObject and adjusted for the
 * column. Its result sits in a deferred value. Whenever Parameters raises CollectionChanged or
 * ValueChanged, that value is reset and a change notice for CalculatedOutput is raised.
 * BeginParameterUpdate and EndParameterUpdate detach and reattach those handlers, so a batch of
 * parameter writes triggers a single reset at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using PortfolioManager.DatabaseModel;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.BusinessModel
{
    #region CustomGridColumn
    public class CustomGridColumn : BusinessModelMember
    {
        #region Fields
        private readonly CustomGridColumnObject customGridColumnObject;
        private ObservableDictionary<string, object> parameters;
        private FormulaQuery expressionExtendedEvaluator;
        private DeferredValue<Result<object>> calculatedOutput;
        #endregion

        #region Constructor
        public CustomGridColumn(IBusinessModelState businessModelState, CustomGridColumnObject customGridColumnObject)
            :base(businessModelState)
        {
            this.customGridColumnObject = customGridColumnObject;
            this.InitializeFields();
        }

        private void InitializeFields()
        {
            // The evaluator must exist before calculatedOutput is created, because that value's
            // factory calls it with the current Parameters.
            this.expressionExtendedEvaluator = new FormulaQuery(this.BusinessModelState, this.CustomGridColumnObject.FormulaObject);
            this.expressionExtendedEvaluator.UpdateForGridColumn(this.CustomGridColumnObject);
            this.Parameters = new ObservableDictionary<string, object>(true);
            // Both events lead to the same reset, so a change reported by either one invalidates
            // the output.
            this.Parameters.CollectionChanged += this.OnParametersCollectionChanged;
            this.Parameters.ValueChanged += this.OnValueChanged;
            this.calculatedOutput = new DeferredValue<Result<object>>(this.EvaluateValueOutput);
        }

        /// <summary>
        /// Pair each call with EndParameterUpdate; until then, parameter changes leave
        /// CalculatedOutput stale and raise no notice.
        /// </summary>
        public void BeginParameterUpdate()
        {
            this.Parameters.CollectionChanged -= this.OnParametersCollectionChanged;
            this.Parameters.ValueChanged -= this.OnValueChanged;
        }

        /// <summary>
        /// Calling this without a prior BeginParameterUpdate adds second subscriptions, after which
        /// every parameter change resets and notifies twice. The final UpdatePropertyChanged covers
        /// all changes made during the batch.
        /// </summary>
        public void EndParameterUpdate()
        {
            this.Parameters.CollectionChanged += this.OnParametersCollectionChanged;
            this.Parameters.ValueChanged += this.OnValueChanged;
            this.UpdatePropertyChanged();
        }

        private void OnParametersCollectionChanged(Object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            this.UpdatePropertyChanged();
        }

        private void OnValueChanged(object sender, ValueChangedArgs valueChangedEventArgs)
        {
            this.UpdatePropertyChanged();
        }

        private void UpdatePropertyChanged()
        {
            // The reset comes before the notice, so a listener that reads CalculatedOutput in its
            // handler gets a fresh evaluation rather than the old value.
            this.calculatedOutput.Reset();
            this.RaisePropertyChanged(BindableObject.GetPropertyName(() => this.CalculatedOutput));
        }
        #endregion

        #region Properties
        public CustomGridColumnObject CustomGridColumnObject
        {
            get { return this.customGridColumnObject; }
        }

        public string Name
        {
            get { return this.CustomGridColumnObject.Name; }
        }

        public ColumnFormatType ColumnFormatType
        {
            get { return this.CustomGridColumnObject.ColumnFormatType; }
        }

        public string Description
        {
            get { return this.CustomGridColumnObject.Description; }
        }

        public bool IsEnabled
        {
            get { return this.CustomGridColumnObject.IsEnabled; }
        }

        public int Order
        {
            get { return this.CustomGridColumnObject.Order; }
        }
         
        public ObservableDictionary<string, object> Parameters
        {
            get { return this.parameters; }
            private set { this.parameters = value; }
        }

        public Result<object> CalculatedOutput
        {
            get { return this.calculatedOutput.Value; }
        }
        #endregion

        #region Overrides of Object
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
                return false;

            var otherCustomGridColumn = (CustomGridColumn)obj;
            // Equality rests only on the TypeSafeCustomGridColumnObjectID of the underlying
            // objects; parameters and output are not compared.
            return this.CustomGridColumnObject.TypeSafeCustomGridColumnObjectID == otherCustomGridColumn.CustomGridColumnObject.TypeSafeCustomGridColumnObjectID;
        }

        public override int GetHashCode()
        {
            return this.CustomGridColumnObject.Oid.GetHashCode();
        }
        #endregion

        #region Methods
        private Result<object> EvaluateValueOutput()
        {
            // Uses whatever Parameters holds at the moment the deferred value runs this method.
            var expressionResult = this.expressionExtendedEvaluator.Evaluate(this.Parameters);
            // On ResultType.Ok, the raw formula value passes through FormulaValueConverter before
            // wrapping. Any other result type returns the evaluation's Error converted to
            // Result<object>.
            if (expressionResult.ResultType == ResultType.Ok)
                return ValueResult.Wrap<object>(FormulaValueConverter.ConvertValue(expressionResult.Value));
            return (Result<object>)expressionResult.Error;
        }
        #endregion
    }
    #endregion
}
