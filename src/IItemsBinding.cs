/// <summary>
/// Labeled value that also names an items label and an items property path.
/// </summary>
public interface IItemsBinding : ILabeledValue {
    IDescribable ItemsLabel { get; }
    string ItemsPropertyPath { get; }
}
