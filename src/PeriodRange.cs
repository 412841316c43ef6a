/*
 * Compares a date range with the host's date selection: Overlaps tests whether the range covers
 * the selection, and Difference returns the pieces of the selection the range leaves out, built
 * from TryGetLeading and TryGetTrailing.
 */
using System;
using System.Collections.Generic;

public sealed class PeriodRange : DateSelectionHostBase
{
	/// <summary>
	/// Returns true only when the range covers the selection: its start is not after the selection
	/// start and its end is not before the selection end, and a missing bound on either side skips
	/// that check. An invalid selection always counts as covered, while an invalid range against a
	/// valid selection does not.
	/// </summary>
	public bool Overlaps(IDateRange range)
	{
		if (GetDateSelection().IsValid(true) && !range.IsValid(false))
		{
			return false;
		}
		if (!GetDateSelection().IsValid(true))
		{
			return true;
		}
		DateTime? start = range.StartDate;
		DateTime? selectionStart = GetDateSelection().StartDate;
		if (start.HasValue && selectionStart.HasValue && start.GetValueOrDefault() > selectionStart.GetValueOrDefault())
		{
			return false;
		}
		DateTime? end = range.EndDate;
		DateTime? selectionEnd = GetDateSelection().EndDate;
		if (end.HasValue && selectionEnd.HasValue && end.GetValueOrDefault() < selectionEnd.GetValueOrDefault())
		{
			return false;
		}
		return true;
	}

	public bool Overlaps(DateTime start, DateTime end)
	{
		DateRange range = new DateRange(start, end);
		return this.Overlaps(range);
	}

	/// <summary>
	/// Yields the pieces of the selection outside the range, end-side piece first: a selection of
	/// days 1–31 and a range of days 10–20 give 20–31, then 1–10. An invalid range yields the whole
	/// selection.
	/// </summary>
	public IEnumerable<IDateRange> Difference(IDateRange range)
	{
		ResultList<IDateRange> result = new ResultList<IDateRange>();
		if (!range.IsValid(false))
		{
			result.Add(this.GetDateSelection());
			return result;
		}
		IDateRange item;
		if (this.TryGetLeading(range, out item))
		{
			result.Add(item);
		}
		if (this.TryGetTrailing(range, out item))
		{
			result.Add(item);
		}
		return result;
	}

	public bool TryGetLeading(IDateRange range, out IDateRange missing)
	{
		if (range.IsValid(false))
		{
			DateTime? end = range.EndDate;
			DateTime? selectionEnd = this.GetDateSelection().EndDate;
			if (end.HasValue && selectionEnd.HasValue && end.GetValueOrDefault() < selectionEnd.GetValueOrDefault())
			{
				missing = new DateRange(range.EndDate, this.GetDateSelection().EndDate);
				return true;
			}
		}
		missing = null;
		return false;
	}

	public bool TryGetTrailing(IDateRange range, out IDateRange missing)
	{
		if (range.IsValid(false))
		{
			DateTime? start = range.StartDate;
			DateTime? selectionStart = this.GetDateSelection().StartDate;
			if (start.HasValue && selectionStart.HasValue && start.GetValueOrDefault() > selectionStart.GetValueOrDefault())
			{
				missing = new DateRange(this.GetDateSelection().StartDate, range.StartDate);
				return true;
			}
		}
		missing = null;
		return false;
	}

	public IEnumerable<IDateRange> Difference(DateTime start, DateTime end)
	{
		DateRange range = new DateRange(start, end);
		return this.Difference(range);
	}
}
