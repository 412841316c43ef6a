/// <summary>
/// Creates a bar menu view.
/// </summary>
public interface IJobFactory {
	Views.BarMenuView CreateJob();

	/// <summary>
	/// Called by the document panel manager once the panel is shown in its document.
	/// </summary>
	void OnUserControlAdded();
}
