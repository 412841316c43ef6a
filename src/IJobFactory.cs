/// <summary>
/// Creates a bar menu view.
/// </summary>
public interface IJobFactory {
	Views.BarMenuView CreateJob();

	/// <summary>
	/// Called by the panel manager once the panel is shown as a document.
	/// </summary>
	void OnUserControlAdded();
}
