/// <summary>
/// The window that edits an existing testing data set (TestingDataSetPage's view).
/// </summary>
public interface ITestingDataSetEditor : IEditorBase
{
}

/// <summary>
/// The window that makes a new testing data set (TestingDataSetViewModel's view).
/// </summary>
public interface ITestingDataSetOwner : IEditorBase
{
}
