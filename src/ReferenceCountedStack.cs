#pragma warning disable CC0088 // Compare for object identity to true or false

using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Provides a simple stack type object, which holds a <see cref="Stack{T}"/> of <see cref="Contract"/> entries
/// and counts how many times each entry is held in the stack.
/// </summary>
internal sealed class ReferenceCountedStack : INordelorList, IEnumerable<Contract>
{
    /// <summary>
    /// The backing stack
    /// </summary>
    private readonly Stack<Contract> _stack;

    /// <summary>
    /// A dictionary that tracks whether an item exists within the stack.
    /// Items can exist in the stack multiple times; the value counts the additional occurrences.
    /// </summary>
    private readonly Dictionary<Contract, int> _nodes;

    /// <summary>
    /// default ctor
    /// </summary>
    public ReferenceCountedStack()
    {
        // The stack keeps push order for Pop and enumeration, while the dictionary gives a
        // constant-time occurrence count per item.
        _stack = new Stack<Contract>();
        var equalityComparer = new ContractEqualityComparer();
        // Keys are matched with ContractEqualityComparer, so two distinct instances the comparer
        // treats as equal share one count.
        _nodes = new Dictionary<Contract, int>(equalityComparer);
    }

    /// <summary>
    /// Pushes the item onto the <see cref="Stack{T}"/> and updates its count
    /// </summary>
    /// <param name="item">The item to add</param>
    /// <returns>The number of additional occurrences of the item in the stack.</returns>
    public int Push(Contract item)
    {
        _stack.Push(item);
        // The stored count is zero for a single occurrence, so three pushes of the same contract
        // return 0, 1 and then 2.
        if (_nodes.ContainsKey(item))
        {
            int count = ++_nodes[item];
            return count;
        }
        _nodes.Add(item, 0);
        return 0;
    }

    /// <summary>
    /// Pops the <see cref="Stack{T}"/> and updates the count of the popped item
    /// </summary>
    /// <returns></returns>
    public Contract Pop()
    {
        // Throws InvalidOperationException on an empty stack before the counts are touched, so the
        // two collections stay in step.
        var top = _stack.Pop();
        // A count of zero means this was the last occurrence, so the key is removed rather than
        // left at zero or driven negative.
        if (_nodes[top] == 0)
        {
            _nodes.Remove(top);
        }
        else
        {
            --_nodes[top];
        }
        return top;
    }

    /// <summary>
    /// Returns the top of the stack without removing it
    /// </summary>
    /// <returns></returns>
    public Contract GetAt()
    {
        return _stack.Peek();
    }

    /// <summary>
    /// Stack Property pass through
    /// </summary>
    public int Count => _stack.Count;

    /// <summary>
    /// Clears the stack and the counts
    /// </summary>
    public void Clear()
    {
        // Both collections must be cleared together, or a later Push would report counts for items
        // no longer in the stack.
        _stack.Clear();
        _nodes.Clear();
    }

    /// <summary>
    /// Provides a view of the stack in a single line, by
    /// stringifying each entry in reverse order and joining them with a separator
    /// </summary>
    public override string ToString()
    {
        var separator = " -> ";
        // Stack enumeration runs from top to bottom, so Reverse prints the oldest entry first,
        // e.g. pushing A then B gives "A -> B".
        return string.Join(separator, _stack.Select(x => x.ToString()).Reverse());
    }

    /// <summary>
    /// Wraps the stack's enumerator
    /// </summary>
    public IEnumerator<Contract> GetEnumerator()
    {
        // Enumeration yields the top of the stack first, the reverse of the ToString order.
        return _stack.GetEnumerator();
    }

    /// <summary>
    /// Wraps the stack's enumerable
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
