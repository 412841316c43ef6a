using PortfolioManager.Core;
using PortfolioManager.DatabaseModel.Formula;

internal interface ITestingValue
{
    TypeSafeObjectID<TestingValueBaseObject> TypeSafeTestingValueBaseObjectID { get; }
    TestingDataSetObject TestingDataSetObject { get; set; }
    string Name { get; set; }
    /// <summary>
    /// Values are exposed boxed as object, so callers must cast to the concrete testing value type.
    /// </summary>
    object ValueAsObject { get; }
}
