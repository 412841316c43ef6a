using System;
using System.Collections.Generic;
using System.Linq;
using Views;

/// <summary>
/// Equality is type, tag count, tag values in order and identity; CompareTo ignores identity, so
/// keys that differ only by identity compare as 0 while being unequal.
/// </summary>
public sealed class MessageKey : IEqualityComparer<MessageKey>, IComparable<MessageKey>
{
   private readonly UniqueIntKey identity;

   private readonly string[] tags;

   private readonly MessageType messageKind;

   private bool initialized;

   public MessageKey(UniqueIntKey data, MessageType messageType, string[] parameters)
   {
      identity = data;
      tags = parameters;
      messageKind = messageType;
      SetInitialized(true);
   }

   public UniqueIntKey GetIdentity()
   {
      return identity;
   }

   public string[] GetTags()
   {
      return tags;
   }

   public MessageType MessageType
   {
      get
      {
         return messageKind;
      }
   }

   public bool HasNoIdentity()
   {
      return GetIdentity() is null;
   }

   public bool IsInitialized()
   {
      return initialized;
   }

   public void SetInitialized(bool b)
   {
      initialized = b;
   }

   public override int GetHashCode()
   {
      int value = MessageType.GetHashCode();

      // Tags are concatenated, so ["ab","c"] and ["a","bc"] hash alike; equality still compares
      // them element by element.
      int sum = GetTags().Length > 0 ? string.Concat(GetTags()).GetHashCode() : 0;

      return HashCodeHelper.CombineHash(value, sum, ChainExtensions.SelectOrFallback(GetIdentity(), a => a.GetHashCode(), 0));
   }

   private static bool AreEqual(MessageKey a, MessageKey b)
   {
      if (ReferenceEquals(a, b))
      {
         return true;
      }

      // If one is null, but not both, return false.
      if (a is null || b is null)
      {
         return false;
      }

      // Identity is compared with != on UniqueIntKey, so the result depends on that type's
      // operator or falls back to reference equality.
      if (a.MessageType != b.MessageType
          || a.GetTags().Count() != b.GetTags().Count()
          || a.GetIdentity() != b.GetIdentity())
      {
         return false;
      }

      for (int i = 0; i < a.GetTags().Count(); i++)
      {
         if (a.GetTags()[i] != b.GetTags()[i])
         {
            return false;
         }
      }

      return true;
   }

   public override bool Equals(object obj)
   {
      if (obj is null || GetType() != obj.GetType())
      {
         return false;
      }

      MessageKey m = (MessageKey)obj;
      return AreEqual(this, m);
   }

   public static bool operator ==(MessageKey a, MessageKey b)
   {
      return AreEqual(a, b);
   }

   public static bool operator !=(MessageKey a, MessageKey b)
   {
      return !AreEqual(a, b);
   }

   public int CompareTo(MessageKey other)
   {
      if (other is null)
      {
         return 1;
      }

      if (MessageType < other.MessageType)
      {
         return -1;
      }

      if (MessageType > other.MessageType)
      {
         return 1;
      }

      // Tags are joined without a separator before an ordinal-culture string compare, so
      // ["ab","c"] and ["a","bc"] sort as equal.
      string a = string.Join(string.Empty, GetTags());

      string b = string.Join(string.Empty, other.GetTags());

      return a.CompareTo(b);
   }

   public bool Equals(MessageKey x, MessageKey y)
   {
      return AreEqual(x, y);
   }

   /// <summary>
   /// A null key hashes to 0 here, matching AreEqual treating two nulls as equal.
   /// </summary>
   public int GetHashCode(MessageKey obj)
   {
      if (obj is null)
      {
         return 0;
      }

      return obj.GetHashCode();
   }
}
