/*
 * Stores values under a first key and lets a one-to-one second key reach them: second-key lookups
 * go through dicKeyAForKeyB to the first key, then into dicValues, and dicKeyBForKeyA mirrors each
 * pairing so either side can drop its partner. Pairings and values are kept apart, so a pair can
 * exist without a value and a value without a pair. Count, Keys and enumeration cover only first
 * keys that hold values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class BiDictionary<TKeyA, TKeyB, TValue> : IEnumerable<KeyValuePair<TKeyA, TValue>>
{
    private readonly Dictionary<TKeyA, TValue> dicValues = new Dictionary<TKeyA, TValue>();
    private readonly Dictionary<TKeyB, TKeyA> dicKeyAForKeyB = new Dictionary<TKeyB, TKeyA>();
    private readonly Dictionary<TKeyA, TKeyB> dicKeyBForKeyA = new Dictionary<TKeyA, TKeyB>();
    private readonly IEqualityComparer<TKeyB> comparerKeyB = EqualityComparer<TKeyB>.Default;

    public TValue this[TKeyB keyb]
    {
        // Throws KeyNotFoundException when the second key is unpaired or its first key holds no
        // value.
        get { if (this.TryGetValueBySecond(keyb, out var valOut)) return valOut; throw new KeyNotFoundException("Missing key " + keyb); }
        // Setting by second key only replaces a value through an existing pairing; an unpaired
        // second key throws.
        set { this.SetValue(keyb, value); }
    }
    public TValue this[TKeyA keya]
    {
        get { if (this.TryGetValue(keya, out var valOut)) return valOut; throw new KeyNotFoundException("Missing key " + keya); }
        // Setting by first key adds or replaces the value and leaves pairings untouched.
        set { this.SetValue(keya, value); }
    }

    public void Associate(TKeyB key, TKeyA keya)
    {
        UpdateKeyAKeyB(key, keya);
    }
    /// <summary>
    /// Keeps both maps one-to-one. Example: with pairs a1-b1 and a2-b2, pairing b1 with a2 first
    /// drops a1's reverse entry, then drops b2, leaving only a2-b1; a1 keeps its value but has no
    /// second key.
    /// </summary>
    private void UpdateKeyAKeyB(TKeyB key, TKeyA keya)
    {
        if (dicKeyAForKeyB.TryGetValue(key, out var keyaOld) && !EqualityComparer<TKeyA>.Default.Equals(keyaOld, keya))
        {
            this.dicKeyBForKeyA.Remove(keyaOld);
        }
        if (dicKeyBForKeyA.TryGetValue(keya, out var keybOld))
        {
            // If the first key is already paired with this same second key, nothing changes.
            if (!this.comparerKeyB.Equals(keybOld, key))
            {
                this.dicKeyAForKeyB.Remove(keybOld);
                this.dicKeyAForKeyB[key] = keya;
                this.dicKeyBForKeyA[keya] = key;
            }
        }
        else
        {
            // The second key may already point at another first key; it is overwritten here, and
            // that first key's reverse entry was removed above.
            this.dicKeyAForKeyB[key] = keya;
            this.dicKeyBForKeyA[keya] = key;
        }
    }

    public bool TryGetValueBySecond(TKeyB keyb, out TValue valOut)
    {
        if (dicKeyAForKeyB.TryGetValue(keyb, out var keya))
            return dicValues.TryGetValue(keya, out valOut);

        valOut = default;
        return false;
    }

    public bool TryGetValue(TKeyA keya, out TValue valOut)
    {
        bool success = dicValues.TryGetValue(keya, out valOut);
        return success;
    }

    public bool ContainsSecond(TKeyB keyb)
    {
        return this.TryGetValueBySecond(keyb, out _);
    }
    public bool ContainsKey(TKeyA keya)
    {
        return this.TryGetValue(keya, out _);
    }

    public void RemoveKey(TKeyA keya)
    {
        this.RemoveValue(keya);
    }
    private void RemoveValue(TKeyA keya)
    {
        if (dicKeyBForKeyA.TryGetValue(keya, out var keyb))
        {
            this.dicKeyAForKeyB.Remove(keyb);
            this.dicKeyBForKeyA.Remove(keya);
        }
        this.dicValues.Remove(keya);
    }

    /// <summary>
    /// Removes the value and both links; the indexer lookup throws KeyNotFoundException for an
    /// unpaired second key.
    /// </summary>
    public void RemoveSecond(TKeyB keyb)
    {
        TKeyA keya = this.dicKeyAForKeyB[keyb];
        this.dicValues.Remove(keya);
        this.dicKeyAForKeyB.Remove(keyb);
        this.dicKeyBForKeyA.Remove(keya);
    }
    /// <summary>
    /// Unlinks the pair but leaves the first key's value in place.
    /// </summary>
    public void RemoveSecondOnly(TKeyB keyb)
    {
        TKeyA keya = this.dicKeyAForKeyB[keyb];
        this.dicKeyBForKeyA.Remove(keya);
        this.dicKeyAForKeyB.Remove(keyb);
    }



    public void Add(TKeyA keya, TValue valin)
    {
        AddValue(keya, valin);
    }
    /// <summary>
    /// The value is added first, so a duplicate first key throws from Dictionary.Add before any
    /// pairing changes.
    /// </summary>
    public void Add(TKeyA keya, TKeyB keyb, TValue valin)
    {
        AddValue(keya, valin);
        UpdateKeyAKeyB(keyb, keya);
    }
    private void AddValue(TKeyA keya, TValue valin)
    {
        this.dicValues.Add(keya, valin);
    }

    private void SetValue(TKeyA keya, TValue valin)
    {
        this.dicValues[keya] = valin;
    }

    private void SetValue(TKeyB keyb, TValue valin)
    {
        if (this.dicKeyAForKeyB.TryGetValue(keyb, out var key))
        {
            this.SetValue(key, valin);
        }
        else
        {
            throw new KeyNotFoundException("Missing key " + keyb);
        }
    }

    public ICollection<TKeyA> Keys()
    {
        return this.dicValues.Keys;
    }

    /// <summary>
    /// May include second keys whose first key has no value, since Associate links keys without
    /// adding a value.
    /// </summary>
    public ICollection<TKeyB> SecondKeys()
    {
        return this.dicKeyAForKeyB.Keys;
    }

    public void Clear()
    {
        this.dicValues.Clear();
        this.dicKeyAForKeyB.Clear();
        this.dicKeyBForKeyA.Clear();
    }

    public int Count { get { return this.dicValues.Count; } }



    public IEnumerator<KeyValuePair<TKeyA, TValue>> GetEnumerator()
    {
        return this.dicValues.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
}
