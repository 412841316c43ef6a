/// <summary>
/// Single-method contract for signalling that a given item has changed.
/// </summary>
internal interface IChangeNotifier {
    void NotifyChanged(object item);
}
