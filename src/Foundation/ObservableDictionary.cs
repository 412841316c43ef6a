using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

/// <summary>
/// A dictionary that reports added, replaced and removed entries as collection changes (items are
/// KeyValuePairs, indexes follow the order the keys were added in). Made with observeValues, it
/// also listens to values that raise PropertyChanged and reports such a change as ValueChanged.
/// </summary>
public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>,
    INotifyCollectionChanged, INotifyPropertyChanged, IEventSenderOverride
{
    private const string CountName = "Count";
    private const string IndexerName = "Item[]";
    private const string KeysName = "Keys";
    private const string ValuesName = "Values";

    private readonly Dictionary<TKey, TValue> items;
    private readonly List<TKey> order;
    private readonly bool observeValues;

    public ObservableDictionary(bool observeValues)
        : this(null, observeValues)
    {
    }

    public ObservableDictionary(IEqualityComparer<TKey> comparer, bool observeValues)
    {
        items = new Dictionary<TKey, TValue>(comparer ?? EqualityComparer<TKey>.Default);
        order = new List<TKey>();
        this.observeValues = observeValues;
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// A value in the dictionary changed one of its own properties (only when observing values).
    /// </summary>
    public event EventHandler<ValueChangedArgs> ValueChanged;

    /// <summary>
    /// The sender of every event; the dictionary itself when null.
    /// </summary>
    public object EventSenderOverride { get; set; }

    public void AddNotifier(EventHandler<ValueChangedArgs> handler) => ValueChanged += handler;

    public void RemoveNotifier(EventHandler<ValueChangedArgs> handler) => ValueChanged -= handler;

    public int Count => items.Count;

    public bool IsReadOnly => false;

    public ICollection<TKey> Keys => order.ToList();

    public ICollection<TValue> Values => order.Select(key => items[key]).ToList();

    IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;

    IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

    public TValue this[TKey key]
    {
        get => items[key];
        set
        {
            if (!items.TryGetValue(key, out TValue oldValue))
            {
                Add(key, value);
                return;
            }
            items[key] = value;
            Unobserve(oldValue);
            Observe(value);
            OnPropertyChanged(IndexerName);
            OnPropertyChanged(ValuesName);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue), order.IndexOf(key)));
        }
    }

    public void Add(TKey key, TValue value)
    {
        items.Add(key, value);
        order.Add(key);
        Observe(value);
        OnCountChanged();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
            new KeyValuePair<TKey, TValue>(key, value), order.Count - 1));
    }

    public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

    public bool Remove(TKey key)
    {
        if (!items.TryGetValue(key, out TValue value))
            return false;
        int index = order.IndexOf(key);
        items.Remove(key);
        order.RemoveAt(index);
        Unobserve(value);
        OnCountChanged();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
            new KeyValuePair<TKey, TValue>(key, value), index));
        return true;
    }

    public bool Remove(KeyValuePair<TKey, TValue> item) => Contains(item) && Remove(item.Key);

    public void Clear()
    {
        foreach (TValue value in items.Values)
            Unobserve(value);
        items.Clear();
        order.Clear();
        OnCountChanged();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    public bool ContainsKey(TKey key) => items.ContainsKey(key);

    public bool Contains(KeyValuePair<TKey, TValue> item) =>
        items.TryGetValue(item.Key, out TValue value) && EqualityComparer<TValue>.Default.Equals(value, item.Value);

    public bool TryGetValue(TKey key, out TValue value) => items.TryGetValue(key, out value);

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        foreach (KeyValuePair<TKey, TValue> pair in this)
            array[arrayIndex++] = pair;
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        foreach (TKey key in order)
            yield return new KeyValuePair<TKey, TValue>(key, items[key]);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private object Sender => EventSenderOverride ?? this;

    private void Observe(TValue value)
    {
        if (observeValues && value is INotifyPropertyChanged notifying)
            notifying.PropertyChanged += OnValuePropertyChanged;
    }

    private void Unobserve(TValue value)
    {
        if (observeValues && value is INotifyPropertyChanged notifying)
            notifying.PropertyChanged -= OnValuePropertyChanged;
    }

    private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        ValueChanged?.Invoke(Sender, new ValueChangedArgs(sender, e));
    }

    private void OnCountChanged()
    {
        OnPropertyChanged(CountName);
        OnPropertyChanged(IndexerName);
        OnPropertyChanged(KeysName);
        OnPropertyChanged(ValuesName);
    }

    private void OnPropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(Sender, new PropertyChangedEventArgs(propertyName));
    }

    private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        CollectionChanged?.Invoke(Sender, e);
    }
}
