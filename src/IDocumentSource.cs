/// <summary>
/// Source whose Build call returns a resettable object.
/// </summary>
internal interface IDocumentSource
{
    IResettable Build();
}
