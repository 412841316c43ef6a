using System.Collections.Generic;

/// <summary>
/// Wraps the incoming messages in a collection the view can bind to.
/// </summary>
public sealed class StatusViewModel : ViewHolder<IStatusBase>
{
	private readonly ObservableRangeCollection<ImportedFormula> _statusMessages;

	public StatusViewModel(IStatusBase owner, IEnumerable<ImportedFormula> messages) : base(owner)
	{
		// The messages are handed to the collection at construction, and this field is never
		// replaced afterwards.
		_statusMessages = new ObservableRangeCollection<ImportedFormula>(messages);
	}

	public ObservableRangeCollection<ImportedFormula> StatusMessages => _statusMessages;
}
