using System.Collections.Generic;

public sealed class CounterWithItems {
	private int counter_;

	private readonly HashSet<EnumerableCache> items_;

	public CounterWithItems() {
		items_ = new HashSet<EnumerableCache>();
	}

	public int GetCounter() {return counter_;}

	public void SetCounter(int value) {counter_ = value;}

	/// <summary>
	/// This returns the live set, so callers that change it change this object.
	/// </summary>
	public HashSet<EnumerableCache> GetItems() {return items_;}
}
