/*
 * Editor window for a set of testing data sets. It builds its page model from the session and the
 * set and uses that model as its data context. A view refresh closes the window.
 */
using System.Windows.Threading;
using PortfolioManager.DatabaseModel.Formula;
using Views;

/// <summary>
/// Interaction logic for EditTestingDataSet.xaml
/// </summary>
[ViewName("EditTestingDataSet")]
public sealed partial class TestingDataSetEditorWindow : EditorWindowBase, ITestingDataSetEditor, IEditorBase, IReferenceDataListener, IView
{
	private readonly TestingDataSetPage m_EditTestingDataSetState;

	public TestingDataSetEditorWindow(UserSession pmState, IPersistentObjectSet<TestingDataSetObject> testingDataSets)
	{
		InitializeComponent();
		// DataContext is taken from ViewModel(), which returns this field, so the page must be
		// created first.
		m_EditTestingDataSetState = new TestingDataSetPage(this, pmState, testingDataSets);
		DataContext = ViewModel();
	}

	public TestingDataSetPage ViewModel()
	{
		return m_EditTestingDataSetState;
	}

	Dispatcher IView.Dispatcher
	{
		get
		{
			return Dispatcher;
		}
	}

	void IView.Refresh()
	{
		Close();
	}
}
