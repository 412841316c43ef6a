using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Walks an inner enumerator and, when disposed, also disposes a resource held for the walk
/// (e.g. a read lock that must stay taken while a foreach is open).
/// </summary>
public sealed class DisposingEnumerator<T> : IEnumerator<T>
{
	private readonly IEnumerator<T> _inner;
	private IDisposable _resource;

	public DisposingEnumerator(IEnumerator<T> inner, IDisposable resource)
	{
		_inner = inner;
		_resource = resource;
	}

	public T Current => _inner.Current;

	object IEnumerator.Current => Current;

	public bool MoveNext()
	{
		return _inner.MoveNext();
	}

	public void Reset()
	{
		_inner.Reset();
	}

	public void Dispose()
	{
		// The resource is released once only, even if Dispose is called again.
		IDisposable resource = _resource;
		_resource = null;
		try
		{
			_inner.Dispose();
		}
		finally
		{
			resource?.Dispose();
		}
	}
}
