using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using PortfolioManager.BusinessModel;
using PortfolioManager.Core;
using PortfolioManager.Core.Quote;
using PortfolioManager.DatabaseModel;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Formula.Core;
using PortfolioManager.TimeSeries;
using Views;

internal sealed class SelectedAccountHolder<T>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T selectedAccountObject;

	[DebuggerHidden]
	public SelectedAccountHolder(T selectedAccountObject)
	{
		this.selectedAccountObject = selectedAccountObject;
	}

	public T SelectedAccountObject => selectedAccountObject;

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		if (obj is SelectedAccountHolder<T> other)
		{
			return EqualityComparer<T>.Default.Equals(selectedAccountObject, other.selectedAccountObject);
		}
		return false;
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// The constant offset plus the element hash keeps this consistent with Equals, which also
		// compares only the held object.
		return 190287975 + EqualityComparer<T>.Default.GetHashCode(selectedAccountObject);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		T val = default(T);
		// A null held object is passed to the format as a null argument rather than being turned
		// into a string.
		object[] args = new object[1] { (!((object)(val = selectedAccountObject) is IFormattable) && val == null) ? null : val.ToString() };
		return string.Format(null, ResourceStrings.Lookup(-467465467), args);
	}
}
public sealed class DependencyPropertyRegistrar : TradeGroupSelectionControl
{
	private static readonly BindingPreserver bindingPreserver = new BindingPreserver(typeof(DependencyPropertyRegistrar), TradeGroupUnionObjectsProperty, new DependencyProperty[2]
	{
		IntermediateSelectedTradeGroupUnionObjectsProperty,
		SelectedTradeGroupUnionObjectsProperty
	});
}
[ViewName("EditCsvDataTemplate")]
public sealed class EditCsvDataTemplateWindow : ImportMappingWindowBase, IEditTemplateView, IImportColumnObserver, IReferenceDataListener, IView
{
	private readonly CsvDataTemplateController controller;

	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	public EditCsvDataTemplateWindow(UserSession session, IPersistentObjectSet<CsvDataTemplateObject> templates)
	{
		// The controller must exist before DataContext is set, because GetViewModel just returns
		// this field.
		controller = new CsvDataTemplateController(this, session, templates);
		base.DataContext = GetViewModel();
	}

	public CsvDataTemplateController GetViewModel()
	{
		return controller;
	}

	Dispatcher IView.Dispatcher => base.Dispatcher;

	/// <summary>
	/// A refresh request from the controller closes the window rather than redrawing it.
	/// </summary>
	void IView.Refresh()
	{
		Close();
	}
}
public sealed class PositionTypeLabelFunction : IFunction
{
	[Serializable]
	private sealed class PositionTypeLabelSelectors
	{
		public static readonly PositionTypeLabelSelectors Instance = new PositionTypeLabelSelectors();

		public static Func<PositionType, string> LabelSelector;

		internal string SelectLabel(PositionType positionType)
		{
			return Evaluate(positionType);
		}
	}

	public static string Name => ResourceStrings.Lookup(-467526658);

	public static string Description => ResourceStrings.Lookup(-467526755);

	public static string[] ParameterNames => new string[1] { ResourceStrings.Lookup(-467526833) };

	public static Delegate CreateEvaluateDelegate(IBusinessModelState state)
	{
		// Every call after the first returns the same cached delegate instance.
		return PositionTypeLabelSelectors.LabelSelector ?? (PositionTypeLabelSelectors.LabelSelector = PositionTypeLabelSelectors.Instance.SelectLabel);
	}

	public static string Evaluate(PositionType positionType)
	{
		return EnumDisplayCache.GetDisplay(positionType).Display;
	}
}
