using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits the testing data set the collection holds as its current object.
/// </summary>
public sealed class TestingDataSetPage : TestingDataSetEditor<ITestingDataSetEditor>
{
    public TestingDataSetPage(ITestingDataSetEditor view, UserSession session, IPersistentObjectSet<TestingDataSetObject> testingDataSets)
        : base(view, session, testingDataSets.GetSession(), testingDataSets.Current())
    {
    }

    public override string Title => "Edit Testing Data Set";
}
