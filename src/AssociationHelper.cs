using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;

public static class AssociationHelper
{
	public static void SetAssociation<T1, T2>(T2 owner, ref T1 field, string propertyName, T1 value) where T1 : PersistentBase where T2 : PersistentBase
	{
		// When the value is unchanged, the method returns before the field or either side of the
		// association is touched.
		if (EqualityComparer<T1>.Default.Equals(field, value))
		{
			return;
		}
		T1 t = field;
		field = value;
		// While XPO loads the object, only the field is set. The opposite side is left alone
		// because loading fills both ends itself.
		if (owner.IsLoading)
		{
			return;
		}
		PropertyDescriptor property = TypeDescriptor.GetProperties(typeof(T1))[propertyName];
		// The old value's back reference is cleared only if it still points at this owner. If the
		// old value was null, this call runs on null.
		if ((T2)property.GetValue(t) == owner)
		{
			property.SetValue(t, null);
		}
		// Points the new value back at the owner so both ends of the one-to-one link agree.
		if (field != null)
		{
			property.SetValue(field, owner);
		}
	}
}
