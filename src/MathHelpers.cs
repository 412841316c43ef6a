using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

/// <summary>
/// These are generic helpers that order values with Comparer&lt;T&gt;.Default.
/// </summary>
public sealed class MathHelpers
{
    // TryCatch for Nullable<T> return value
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T? InvokeOrFallback<T>(Func<T?> method, T? defaultReturn) where T : struct
    {
        T? returnValue;
        try
        {
            returnValue = method.Invoke();
        }
        catch (OverflowException e)
        {
            returnValue = defaultReturn;
        }
        catch (DivideByZeroException e)
        {
            returnValue = defaultReturn;
        }
        return returnValue;
    }

    // TryCatch for struct return value
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static T InvokeOrFallback<T>(Func<T> method, T defaultReturn) where T : struct
    {
        T returnValue;
        try
        {
            returnValue = method.Invoke();
        }
        catch (OverflowException e)
        {
            returnValue = defaultReturn;
        }
        catch (DivideByZeroException e)
        {
            returnValue = defaultReturn;
        }
        return returnValue;
    }

    /// <summary>
    /// Returns the smallest element; an empty array throws ArgumentException. With three or more
    /// items, ties keep the earliest one because the comparison is strict.
    /// </summary>
    public static T Min<T>(T[] nums)
    {
        if (nums == null) throw new ArgumentNullException("nums");

        var comp = Comparer<T>.Default;
        switch (nums.Length) {
            case 0:
                // No items
                throw new ArgumentException();
            case 1:
                // With one item our min is it!
                return nums[0];
            case 2:
                // With two, we need to compare
                return comp.Compare(nums[0], nums[1]) < 0 ? nums[0] : nums[1];
            default:
                {
                    // For all other cases, start at the first item and iterate through the list.
                    T min = nums[0];
                    for (int i = 1; i < nums.Length; i++) {
                        if (comp.Compare(nums[i], min) < 0) {
                            min = nums[i];
                        }
                    }
                    return min;
                }
        }
    }
    /// <summary>
    /// When the two values are equal, val2 is returned.
    /// </summary>
    public static T Min<T>(T val1, T val2)
    {
        var comp = Comparer<T>.Default;
        return comp.Compare(val1, val2) < 0 ? val1 : val2;
    }
    /// <summary>
    /// Returns the largest element; an empty array throws. In the two-item case, equal values
    /// return nums[1], while the loop keeps the earliest maximum.
    /// </summary>
    public static T Max<T>(T[] nums)
    {
        if (nums == null) throw new ArgumentNullException("nums");

        var comp = Comparer<T>.Default;
        switch (nums.Length) {
            case 0:
                // No items
                throw new ArgumentException();
            case 1:
                // With one item our max is it!
                return nums[0];
            case 2:
                // With two, we need to compare
                return comp.Compare(nums[0], nums[1]) > 0 ? nums[0] : nums[1];
            default:
                {
                    // For all other cases, start at the first item and iterate through the list.
                    T max = nums[0];
                    for (int i = 1; i < nums.Length; i++) {
                        if (comp.Compare(nums[i], max) > 0) {
                            max = nums[i];
                        }
                    }
                    return max;
                }
        }
    }
    public static T Max<T>(T val1, T val2)
    {
        var comp = Comparer<T>.Default;
        return comp.Compare(val1, val2) > 0 ? val1 : val2;
    }
    /// <summary>
    /// The min check runs first, so if min is greater than max, min is returned.
    /// </summary>
    public static T Clamp<T>(T min, T max, T value)
    {
        var comp = Comparer<T>.Default;
        if (comp.Compare(min, value) > 0) return min;
        if (comp.Compare(max, value) < 0) return max;
        return value;
    }
}
