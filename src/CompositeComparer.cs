/*
 * Orders values by trying comparers in turn until one of them finds a difference.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class CompositeComparer<T> : IComparer<T>
{
	private readonly IComparer<T>[] comparers;

	public CompositeComparer(params IComparer<T>[] comparers)
	{
		this.comparers = comparers;
	}

	public int Compare(T x, T y)
	{
		// Later comparers run only on ties, and when every comparer ties the result is 0.
		return this.comparers.Select(comparer => comparer.Compare(x, y)).FirstOrDefault(result => result != 0);
	}
}
