#region Using Directives

using PortfolioManager.BusinessModel;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using System;

#endregion

/// <summary>
/// Formula function that computes a rolling spread of a value time series.
/// </summary>
public sealed class TimeSeriesFunction : IFunction
{
    #region Public Properties

    /// <summary>
    /// Function name, to be used when retrieving the prototype by name
    /// </summary>
    public static string Name
    {
        get
        {
            return "FcIfGreater";
        }
    }

    /// <summary>
    /// Function description to be used in the intelisense window
    /// </summary>
    public static string Description
    {
        get
        {
            return "Fc\'s if function that enables returning second argument if first is greater or equal to 0.";
        }
    }

    /// <summary>
    /// Parameter names
    /// </summary>
    public static string[] ParameterNames
    {
        get
        {
            return new string[]
            {
                "position",
                "tradeResult"
            };
        }
    }

    #endregion

    #region Public Methods and Operators

    public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
    {
        // The returned delegate captures state, so the second argument is passed as an int to the
        // rolling spread.
        return new Func<ValueTimeSeries, int, ValueTimeSeries>((series, argument) => TimeSeriesFunction.Evaluate(state, series, argument));
    }

    /// <summary>
    /// Evaluates the function
    /// </summary>
    /// <param name="state">Business model state</param>
    /// <param name="series">First argument</param>
    /// <param name="argument">Second argument</param>
    /// <returns>Resulting time series</returns>
    public static ValueTimeSeries Evaluate(IBusinessModelState state, ValueTimeSeries series, int argument)
    {
        if (state == null)
        {
            throw new ArgumentNullException("state", "State object was null!");
        }

        if (series == null)
        {
            // The parameter name reported is "position", matching the first entry of
            // ParameterNames rather than the C# name.
            throw new ArgumentNullException("position", "position object was null!");
        }

        // Null checks happen first; the window value is passed through unchecked, so its range
        // rules are those of ComputeRollingSpread.
        return IndicatorSeries.ComputeRollingSpread(series, argument);
    }

    #endregion
}
