/// <summary>
/// Two connection modes; Server is declared first, so it is the enum's default value.
/// </summary>
public enum ConnectionMode {
    Server,
    Embedded
}
