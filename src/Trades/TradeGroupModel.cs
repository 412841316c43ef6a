/// <summary>
/// The edit-trade-group-union window as its view model sees it.
/// </summary>
public interface TradeGroupModel : IDatabaseObject
{
}
