using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;

/// <summary>
/// Makes a new testing data set in the collection, tied to the chosen domain.
/// </summary>
public sealed class TestingDataSetViewModel : TestingDataSetEditor<ITestingDataSetOwner>
{
    public TestingDataSetViewModel(ITestingDataSetOwner view, UserSession session, IObjectCollection<TestingDataSetObject> testingDataSets, DomainEntryBase domain)
        : base(view, session, testingDataSets.GetSession(), CreateTestingDataSet(testingDataSets, domain))
    {
    }

    public override string Title => "New Testing Data Set";

    /// <summary>
    /// Static because it runs inside the constructor initializer, before the instance exists.
    /// </summary>
    private static TestingDataSetObject CreateTestingDataSet(IObjectCollection<TestingDataSetObject> testingDataSets, DomainEntryBase domain)
    {
        var testingDataSet = testingDataSets.GetByKeys<TestingDataSetObject>(new object[0]);
        testingDataSet.DomainKey = domain.Key;
        return testingDataSet;
    }
}
