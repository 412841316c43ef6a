using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace PortfolioManager.DatabaseModel
{
	/// <summary>
	/// Deferred deletion makes XPO mark rows as deleted instead of issuing an immediate delete.
	/// </summary>
	[NonPersistent, DeferredDeletion(true)]
	public class LightModelObjectBase : PersistentBase
	{
		private long _oid = -1;

		public LightModelObjectBase(UnitOfWork uow) : base(uow)
		{
		}

		[Key(AutoGenerate = true)]
		[Persistent("OID")]
		public long Oid
		{
			set => SetPropertyValue(nameof(Oid), ref _oid, value);
			get => _oid;
		}

		private static readonly FieldsClass _Fields = new FieldsClass();

		public void Save()
		{
			Session.Save(this);
		}

		public void Delete()
		{
			Session.Delete(this);
		}

		public void Reload2()
		{
			Session.Reload(this);
		}

		/// <summary>
		///     Provides access to persistent properties of the persistent class, allowing nested access. This members can be used
		///     for sorting purposes or to traverse object relations in query criteria.
		/// </summary>
		public static FieldsClass Fields => _Fields;

		public class FieldsClass : PersistentBase.FieldsClass
		{
			public FieldsClass()
			{
			}

			public FieldsClass(string propertyName) : base(propertyName)
			{
			}

			/// <summary>
			/// Built on each access so nested names resolve against the owning path.
			/// </summary>
			public OperandProperty Oid => new OperandProperty(GetNestedName(nameof(Oid)));
		}
	}
}
