using System;

/// <summary>Exception raised by serialization helpers.</summary>
[Serializable]
public class SerializationHelperException : ApplicationException
{
}
