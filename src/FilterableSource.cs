using System.Collections;
using PortfolioManager.Core;

public sealed class FilterableSource {
	private readonly IRepository<IEnumerable> _source;
	private CounterWithItems _criteria;

	public FilterableSource(IRepository<IEnumerable> source) {
		_source = source;
	}

	public FilterableSource(IEnumerable source) {
		// A bare enumerable is wrapped in a weak holder, so this source does not keep the
		// collection alive.
		_source = new WeakTargetHolder<IEnumerable>(source);
	}

	public IRepository<IEnumerable> GetSource() {
		return _source;
	}

	public CounterWithItems GetCriteria() {
		return _criteria;
	}

	public void SetCriteria(CounterWithItems criteria) {
		_criteria = criteria;
	}
}
