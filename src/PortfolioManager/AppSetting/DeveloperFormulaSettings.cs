using System;
using System.Xml.Serialization;

namespace PortfolioManager.AppSetting
{
    /// <summary>
    /// Represents developer settings that control how formula should behave.
    /// </summary>
    /// <remarks>
    /// This class is NOT read-only.
    /// </remarks>
    [Serializable]
    public sealed class DeveloperFormulaSettings : IReadOnlyDeveloperFormulaSettings
    {
        /// <summary>
        /// Maximum statements that can be executed by a formula environment.
        /// </summary>
        /// <remarks>
        /// This is to prevent the possibility of infinite loop.
        /// </remarks>
        [XmlElement(ElementName = "MaxStatements")]
        public int MaxStatements { get; set; }

        /// <summary>
        /// Maximum function recursion depth permissable.
        /// </summary>
        /// <remarks>
        /// This is to prevent the possibility of infinite recursion.
        /// </remarks>
        [XmlElement(ElementName = "MaxRecursionDepth")]
        public int MaxRecursionDepth { get; set; }

        public DeveloperFormulaSettings()
        {
            // These limits only bound work. A formula is cut off after 200000 statements or 1000
            // nested calls, whichever comes first. Raising either value lets a runaway formula run
            // longer before it is stopped.
            this.MaxStatements = 200000;
            this.MaxRecursionDepth = 1000;
        }
    }
}
