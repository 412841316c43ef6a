using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel
{
    /// <summary>
    /// A formula-computed column of a grid (a custom grid column, an instrument's output field, a
    /// trade expense formula): its formula, its saved parameter values, and where and whether it
    /// shows.
    /// </summary>
    public interface ICustomGridColumn
    {
        string Name { get; set; }

        string Description { get; set; }

        bool IsEnabled { get; set; }

        int Order { get; set; }

        FormulaObject FormulaObject { get; set; }

        IList<SavedValueBaseObject> SavedValueBaseObjects { get; }
    }
}
