/*
 * Holds the output field formulas of one instrument formula, each taken from the business model
 * cache rather than newly built, and applies parameter changes to all of them. The Begin and End
 * calls fan out to every formula so that a group of SetParameterInAllOutputFieldFormulas calls
 * ends in one recalculation per formula. Filters can limit the visible items by enabled state.
 */
using System.Linq;
using FluentValidation;
using FluentValidation.Results;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.BusinessModel
{
    /// <summary>
    /// BusinessModel for collections of OutputFieldFormula.
    /// </summary>
    public class OutputFieldFormulasList : FilterableBusinessModelList<OutputFieldFormula>
    {
        private readonly InstrumentFormulaObject _instrumentFormulaObject;

        public OutputFieldFormulasList(IBusinessModelState businessModelState, InstrumentFormulaObject instrumentFormulaObject)
            : base(businessModelState)
        {
            _instrumentFormulaObject = instrumentFormulaObject;
            // Getting each formula through BusinessModelCache means this list works on the cached
            // instances, so its parameter writes also reach any other holder of those instances.
            AddBusinessModelRange(instrumentFormulaObject.OutputFieldFormulaObjects.Select(o => businessModelState.BusinessModelCache.GetOutputFieldFormula(businessModelState, o)));
        }

        public void BeginParameterUpdate()
        {
            foreach (var businessModel in BusinessModels)
            {
                businessModel.BeginParameterUpdate();
            }
        }

        /// <summary>
        /// Each formula recalculates once here; for example, three parameters set on five formulas
        /// inside a Begin/End pair give five recalculations rather than one for every assignment.
        /// </summary>
        public void EndParameterUpdate()
        {
            foreach (var businessModel in BusinessModels)
            {
                businessModel.EndParameterUpdate();
            }
        }

        /// <summary>
        /// Assigning through the indexer adds the key when it is missing and overwrites it when
        /// present, so the parameter is set on every formula whether or not it existed before.
        /// </summary>
        public void SetParameterInAllOutputFieldFormulas(string parameterName, object value)
        {
            foreach (var businessModel in BusinessModels)
            {
                businessModel.Parameters[parameterName] = value;
            }
        }

        public void AddWhereEnabledEqualsFilter(bool enabledStatus)
        {
            AddFilter(outputFieldFormula => outputFieldFormula.IsEnabled == enabledStatus);
        }
    }
}
