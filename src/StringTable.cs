/// <summary>
/// Holds display strings resolved once, when the class is first used, from the resource table by
/// numeric key.
/// </summary>
internal sealed class StringTable
{
    /// <summary>
    /// Each field is read-only and set during type initialization, so a failing lookup surfaces as
    /// a type initializer exception on first access to any field.
    /// </summary>
    public static readonly string Text01 = ResourceStrings.Lookup(-467444044);
    public static readonly string Text02 = ResourceStrings.Lookup(-467443753);
    public static readonly string Text03 = ResourceStrings.Lookup(-467443836);
    public static readonly string Text04 = ResourceStrings.Lookup(-467420232);
    public static readonly string Text05 = ResourceStrings.Lookup(-467420348);
    public static readonly string Text06 = ResourceStrings.Lookup(-467444171);
    public static readonly string Text07 = ResourceStrings.Lookup(-467420313);
    public static readonly string Text08 = ResourceStrings.Lookup(-467420411);
    public static readonly string Text09 = ResourceStrings.Lookup(-467420358);
    public static readonly string Text10 = ResourceStrings.Lookup(-467420970);
    public static readonly string Text11 = ResourceStrings.Lookup(-467421043);
    public static readonly string Text12 = ResourceStrings.Lookup(-467421020);
    public static readonly string Text13 = ResourceStrings.Lookup(-467421073);
    public static readonly string Text14 = ResourceStrings.Lookup(-467421180);
    public static readonly string Text15 = ResourceStrings.Lookup(-467421152);
    public static readonly string Text16 = ResourceStrings.Lookup(-467420706);
    public static readonly string Text17 = ResourceStrings.Lookup(-467420673);
    public static readonly string Text18 = ResourceStrings.Lookup(-467420775);
    public static readonly string Text19 = ResourceStrings.Lookup(-467420744);
    public static readonly string Text20 = ResourceStrings.Lookup(-467420832);
    public static readonly string Text21 = ResourceStrings.Lookup(-467420895);
    public static readonly string Text22 = ResourceStrings.Lookup(-467419423);
    public static readonly string Text23 = ResourceStrings.Lookup(-467419462);
    public static readonly string Text24 = ResourceStrings.Lookup(-467419528);
    public static readonly string Text25 = ResourceStrings.Lookup(-467419592);
    public static readonly string Text26 = ResourceStrings.Lookup(-467419155);
    public static readonly string Text27 = ResourceStrings.Lookup(-467419221);
    public static readonly string Text28 = ResourceStrings.Lookup(-467419290);
    public static readonly string Text29 = ResourceStrings.Lookup(-467419338);
    public static readonly string Text30 = ResourceStrings.Lookup(-467420026);
    public static readonly string Text31 = ResourceStrings.Lookup(-467420070);
    public static readonly string Text32 = ResourceStrings.Lookup(-467420126);
    public static readonly string Text33 = ResourceStrings.Lookup(-467419659);
}
