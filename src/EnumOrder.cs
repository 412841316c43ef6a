using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Provides an order sequence of the values of an enumeration.
/// </summary>
/// <typeparam name="T0"></typeparam>
/// <exception cref="System.ArgumentException"></exception>
public sealed class EnumOrder<T0> : IEnumerable<T0>, IEnumerable, IComparer<T0> where T0 : struct, IConvertible
{
   private static IList<T0> defaultOrder;

   private IList<T0> order;

   static EnumOrder()
   {
      if (!typeof(T0).IsEnum)
      {
         throw new ArgumentException(ResourceStrings.Lookup(-467658136));
      }

      EnumOrder<T0>.SetDefaultOrder(new ResultList<T0>());
      Array values = Enum.GetValues(typeof(T0));
      foreach (T0 added in values)
      {
         EnumOrder<T0>.GetDefaultOrder().Add(added);
      }
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="EnumOrder{T0}" /> class.
   /// </summary>
   public EnumOrder(params T0[] priorityItems)
   {
      order = EnumerableExtensions.ToBufferedList(priorityItems);
   }

   /// <summary>
   /// The order of the values as defined in the enum.
   /// </summary>
   /// <value>The original.</value>
   protected static IList<T0> GetDefaultOrder()
   {
      return EnumOrder<T0>.defaultOrder;
   }

   /// <summary>
   /// The order of the values as defined in the enum.
   /// </summary>
   /// <value>The original.</value>
   protected static void SetDefaultOrder(IList<T0> value)
   {
      EnumOrder<T0>.defaultOrder = value;
   }

   /// <summary>
   /// The current effective order of values.
   /// </summary>
   /// <returns>IList&lt;T0&gt;.</returns>
   protected IList<T0> GetOrder()
   {
      if (!order.Any())
      {
         return EnumOrder<T0>.GetDefaultOrder();
      }

      return order;
   }

   /// <summary>
   /// The current effective order of values.
   /// </summary>
   protected void SetOrder(IList<T0> value)
   {
      order = value;
   }

   /// <summary>
   /// Adds a value to the priority list.
   /// </summary>
   /// <param name="value"></param>
   public void AddIfMissing(T0 value)
   {
      if (order.Contains(value))
      {
         return;
      }

      order.Add(value);
   }

   /// <summary>
   /// Compares to values.
   /// </summary>
   /// <param name="x"></param>
   /// <param name="y"></param>
   /// <returns>-1 if x comes before y; 0 if they are the same; +1 if x comes after y.</returns>
   public int Compare(T0 x, T0 y)
   {
      int num = GetOrder().IndexOf(x);
      int num2 = GetOrder().IndexOf(y);
      if (num == -1)
      {
         if (num2 == -1)
         {
            num = EnumOrder<T0>.GetDefaultOrder().IndexOf(x);
            num2 = EnumOrder<T0>.GetDefaultOrder().IndexOf(y);
            return num.CompareTo(num2);
         }

         return 1;
      }
      if (num2 == -1)
      {
         return -1;
      }
      return num.CompareTo(num2);
   }

   /// <summary>
   /// Resets the current values, back to the default order.
   /// </summary>
   public void Reset()
   {
      order = new ResultList<T0>();
   }

   private IEnumerable<T0> GetOrderedValues()
   {
      return GetOrder().Concat(EnumOrder<T0>.GetDefaultOrder().Where(IsNotInOrder));
   }

   /// <summary>
   /// Returns an enumerator that iterates through the collection.
   /// </summary>
   /// <returns>IEnumerator{`0}.</returns>
   public IEnumerator<T0> GetEnumerator()
   {
      return GetOrderedValues().GetEnumerator();
   }

   IEnumerator IEnumerable.GetEnumerator()
   {
      return GetOrderedValues().GetEnumerator();
   }

   private bool IsNotInOrder(T0 priorityItem)
   {
      return !GetOrder().Contains(priorityItem);
   }
}
