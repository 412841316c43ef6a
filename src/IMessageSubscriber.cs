using System;

public interface IMessageSubscriber
{
    void Subscribe( Action<string> handler );
}
