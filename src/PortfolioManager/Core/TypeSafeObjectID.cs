/*
 * Wraps a numeric object id in a type tied to one model class, so ids of different model types
 * cannot be mixed without an explicit ConvertTo. The long constructor clamps anything below -1 to
 * -1, and IsValid treats every negative Oid as no object. Equality, hashing and ordering all go
 * through CompareIds, which puts a null reference before any instance and otherwise compares Oid
 * numerically.
 */
using System;
using System.Collections.Generic;
using PortfolioManager.DatabaseModel;

namespace PortfolioManager.Core {
	public class TypeSafeObjectID<T> : IEquatable<TypeSafeObjectID<T>>, IEqualityComparer<TypeSafeObjectID<T>>,
	                                   IComparer<TypeSafeObjectID<T>>, IComparable<TypeSafeObjectID<T>>
		where T : ModelObjectBase {
		/// <summary>
		/// Shared invalid id returned for every SingletonHolder conversion.
		/// </summary>
		private static readonly TypeSafeObjectID<T> nullId = new TypeSafeObjectID<T>();

		private readonly long nullableOid;

		/// <summary>
		/// Math.Max clamps, so -7 is stored as -1 while 0 and 42 stay as they are.
		/// </summary>
		protected TypeSafeObjectID(long a) => nullableOid = Math.Max(-1, a);

		protected TypeSafeObjectID(T a) => nullableOid = a != null ? a.Oid : -1;

		protected TypeSafeObjectID() => nullableOid = -1;

		public long Oid => nullableOid;

		public bool IsValid => Oid >= 0;

		/// <summary>
		/// Reads only the first element and parses it as int, so text outside the int range throws
		/// OverflowException.
		/// </summary>
		public static TypeSafeObjectID<T> FromStrings(string[] a) => new TypeSafeObjectID<T>(int.Parse(a[0]));

		public string[] ToStrings() => new[] {Oid.ToString()};

		public static implicit operator TypeSafeObjectID<T>(SingletonHolder a) => nullId;

		public static implicit operator TypeSafeObjectID<T>(T a) => new TypeSafeObjectID<T>(a);

		public static implicit operator TypeSafeObjectID<T>(long a) => new TypeSafeObjectID<T>(a);

		public override int GetHashCode() => Oid.GetHashCode();

		public TypeSafeObjectID<ObjectT> ConvertTo<ObjectT>() where ObjectT : ModelObjectBase => new TypeSafeObjectID<ObjectT>(nullableOid);

		private static int CompareIds(TypeSafeObjectID<T> a, TypeSafeObjectID<T> b) {
			// The reference check comes first so two null references compare equal before the null
			// checks below run.
			if ((object)a == (object)b) return 0;
			if ((object)a == null) return -1;
			if ((object)b == null) return 1;
			return a.Oid.CompareTo(b.Oid);
		}

		public static bool operator ==(TypeSafeObjectID<T> a, TypeSafeObjectID<T> b) => CompareIds(a, b) == 0;

		public static bool operator !=(TypeSafeObjectID<T> a, TypeSafeObjectID<T> b) => CompareIds(a, b) != 0;

		public override bool Equals(object a) {
			// The exact runtime type must match, so a subclass instance with the same Oid is not
			// equal here even though == would report it equal.
			if (a != null && GetType() == a.GetType()) {
				var b = (TypeSafeObjectID<T>)a;
				return CompareIds(this, b) == 0;
			}

			return false;
		}

		public bool Equals(TypeSafeObjectID<T> a, TypeSafeObjectID<T> b) => CompareIds(a, b) == 0;

		public int GetHashCode(TypeSafeObjectID<T> a) => a.GetHashCode();

		public bool Equals(TypeSafeObjectID<T> a) => CompareIds(this, a) == 0;

		public int Compare(TypeSafeObjectID<T> a, TypeSafeObjectID<T> b) => CompareIds(a, b);

		public int CompareTo(TypeSafeObjectID<T> a) => CompareIds(this, a);
	}
}
