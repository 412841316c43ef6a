using System.Collections.Generic;

/// <summary>
/// Report data in public fields; items start as an empty list, while selected items remain null
/// until set.
/// </summary>
public sealed class ReportDefinition : ExpressionLeaf, ICcjCollectionHolder, ISelectionHolder
{
	public IReadOnlyList<ExpressionLeaf> Entries;
	public IReadOnlyList<FormulaBinding> Columns;
	public IReadOnlyList<IReportSorter> Sorters;
	public IReadOnlyList<ParseException> Filters;
	public bool IsReadOnly;
	private IList<OptionListNode> _items;
	private IList<IReportTag> _selectedItems;

	public ReportDefinition()
	{
		SetItems(new List<OptionListNode>());
	}

	public IList<OptionListNode> GetItems()
	{
		return _items;
	}

	/// <summary>
	/// The list is stored as given, so changes the caller makes later show up here.
	/// </summary>
	public void SetItems(IList<OptionListNode> items)
	{
		_items = items;
	}

	public IList<IReportTag> GetSelectedItems()
	{
		return _selectedItems;
	}

	public void SetSelectedItems(IList<IReportTag> selectedItems)
	{
		_selectedItems = selectedItems;
	}
}
