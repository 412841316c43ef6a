/// <summary>
/// Gets and sets an integer order position.
/// </summary>
public interface IOrdered
{
    int Order { get; set; }
}
