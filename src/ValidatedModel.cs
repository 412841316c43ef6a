/*
 * Keeps a validation snapshot of an ISelfValidating object and answers whole-object and
 * per-property error queries from it. The constructor registers a listener for the object's
 * property changes and validates once, so queries are answered from the start. Each change
 * replaces the stored result and the per-property index together, then raises errors-changed
 * notifications. Subscription is lock-free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using FluentValidation.Results;

public sealed class ValidatedModel
{
	private EventHandler<DataErrorsChangedEventArgs> errorsChanged;
	private readonly WeakEventListener<PropertyChangedEventArgs> propertyChangedListener;
	private readonly ISelfValidating source;
	private ValidationResult validationResult;
	/// <summary>
	/// Failures grouped by property name. The index is rebuilt from scratch on each Revalidate and
	/// stays empty while the result is valid.
	/// </summary>
	private readonly PropertyDependencyTree<string, ValidationFailure> failuresByProperty;

	public ValidatedModel(ISelfValidating part)
	{
		this.source = part;
		this.failuresByProperty = new PropertyDependencyTree<string, ValidationFailure>();
		this.propertyChangedListener = new WeakEventListener<PropertyChangedEventArgs>(this.OnSourcePropertyChanged);
		WeakEventManagerBase<ObjectSource, INotifyPropertyChanged>.AddListener(part, this.propertyChangedListener);
		this.Revalidate();
	}

	private void AddErrorsChangedHandler(EventHandler<DataErrorsChangedEventArgs> value)
	{
		EventHandler<DataErrorsChangedEventArgs> oldValue;
		EventHandler<DataErrorsChangedEventArgs> newValue;
		EventHandler<DataErrorsChangedEventArgs> current = this.errorsChanged;
		// Compare-and-swap loop: if another thread changed the field after it was read, the
		// combine is retried on the newer delegate so no concurrent subscription is lost.
		do
		{
			oldValue = current;
			newValue = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Combine(oldValue, value);
			current = Interlocked.CompareExchange(ref this.errorsChanged, newValue, oldValue);
		}
		while ((object) current != (object) oldValue);
	}

	private void RemoveErrorsChangedHandler(EventHandler<DataErrorsChangedEventArgs> value)
	{
		EventHandler<DataErrorsChangedEventArgs> oldValue;
		EventHandler<DataErrorsChangedEventArgs> newValue;
		EventHandler<DataErrorsChangedEventArgs> current = this.errorsChanged;
		do
		{
			oldValue = current;
			newValue = (EventHandler<DataErrorsChangedEventArgs>) Delegate.Remove(oldValue, value);
			current = Interlocked.CompareExchange(ref this.errorsChanged, newValue, oldValue);
		}
		while ((object) current != (object) oldValue);
	}

	/// <summary>
	/// Every change revalidates everything. Events go out for properties that currently fail,
	/// once per failure, so a property with two failures is raised twice, and once for each
	/// property that just became valid.
	/// </summary>
	private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		DataErrorsChangedEventArgs @event;
		// The old result must be captured before Revalidate overwrites it, because it is the only
		// record of which properties failed before this change.
		var previousResult = this.validationResult;
		this.Revalidate();
		foreach (var name in previousResult.Errors.Select(f => f.PropertyName).Distinct())
		{
			// A property is reported as cleared only when it has no failure left. One that still
			// fails is reported by the loop below instead.
			if (!this.failuresByProperty.TryGetValue(name, out _))
				this.OnErrorsChanged(new DataErrorsChangedEventArgs(name));
		}
		if (this.validationResult.IsValid)
		{
			return;
		}
		foreach (var failure in this.validationResult.Errors)
		{
			@event = new DataErrorsChangedEventArgs(failure.PropertyName);
			this.OnErrorsChanged(@event);
		}
	}

	private void Revalidate()
	{
		// Clearing comes after SelfValidate returns, so if SelfValidate throws, the previous
		// result and index stay as they were.
		this.validationResult = this.source.SelfValidate();
		this.failuresByProperty.Clear();
		if (this.validationResult.IsValid)
		{
			return;
		}
		foreach (var failure in this.validationResult.Errors)
		{
			this.failuresByProperty.Add(failure.PropertyName, failure);
		}
	}

	public string Error
	{
		get
		{
			if (this.validationResult.IsValid)
				return string.Empty;
			return ValidationReportFormatter.FormatValidationErrors(this.validationResult);
		}
	}

	public string this[string propertyName]
	{
		get
		{
			var validationFailure = default(IReadOnlyCollection<ValidationFailure>);
			// Only the first failure's message is returned here, while GetErrors yields all of
			// them. An unknown or currently valid property gives an empty string.
			return (this.failuresByProperty.TryGetValue(propertyName, out validationFailure)) ? (validationFailure.First().ErrorMessage) : string.Empty;
		}
	}

	public IEnumerable GetErrors(string propertyName)
	{
		// An unknown or valid property yields an empty sequence, never null.
		if (this.failuresByProperty.TryGetValue(propertyName, out var errors))
		{
			foreach (var failure in errors)
				yield return failure.ErrorMessage;
		}
	}

	public bool HasErrors()
	{
		return !this.validationResult.IsValid;
	}

	private void OnErrorsChanged(DataErrorsChangedEventArgs e)
	{
		// Copying the field to a local means a concurrent unsubscribe cannot null it between the
		// check and the call.
		EventHandler<DataErrorsChangedEventArgs> handler = this.errorsChanged;
		if (handler != null)
			handler(this, e);
	}

	public void SubscribeErrorsChanged(EventHandler<DataErrorsChangedEventArgs> value)
	{
		this.AddErrorsChangedHandler(value);
	}

	public void UnsubscribeErrorsChanged(EventHandler<DataErrorsChangedEventArgs> value)
	{
		this.RemoveErrorsChangedHandler(value);
	}
}
