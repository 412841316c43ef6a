/// <summary>
/// Start-and-length span; its default value is an empty span at zero.
/// </summary>
internal struct TextSpan {
    public int Start;
    public int Length;
}
