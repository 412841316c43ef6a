/// <summary>
/// Texts of the data model's validators. The rule set name is the one the other model validators
/// and ValidatorBase use (a hidden string, so the sets match); the property display name has no
/// text here and comes back as a marker made of its key.
/// </summary>
internal static class DataModel
{
    public static string DatabaseModelObjec_ValidationRuleSet_Name => ResourceStrings.Lookup(-467416225);

    public static string TestingValueBaseObject_Property_Name_Name => nameof(TestingValueBaseObject_Property_Name_Name);
}
