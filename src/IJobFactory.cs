/// <summary>
/// Creates a bar menu view.
/// </summary>
public interface IJobFactory {
	Views.BarMenuView CreateJob();
}
