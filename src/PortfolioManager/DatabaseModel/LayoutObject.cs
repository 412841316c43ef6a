/*
 * Stores a named layout: a blob of layout data with a description, a default flag and a deletion
 * marker, linked to one LayoutCategoryObject. Setters go through SetPropertyValue so the owning
 * UnitOfWork tracks each change, and AfterConstruction gives newly created records their starting
 * values.
 */
using DevExpress.Xpo;
using PortfolioManager.Core;

namespace PortfolioManager.DatabaseModel
{
	public class LayoutObject : ModelObjectBase
	{
		public LayoutObject(UnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		private TypeSafeObjectID<LayoutObject> _typeSafeLayoutObjectID;
		private LayoutCategoryObject _layoutCategoryObject;
		private long? _markedForDeletionRecord;
		private bool _isDefault;
		private string _name;
		private string _description;
		private byte[] _layoutData;

		/// <summary>
		/// Built once by casting this object, then cached in the field; NonPersistent means no
		/// column is stored for it.
		/// </summary>
		[NonPersistent]
		public TypeSafeObjectID<LayoutObject> TypeSafeLayoutObjectID =>
			_typeSafeLayoutObjectID ?? (_typeSafeLayoutObjectID = (TypeSafeObjectID<LayoutObject>) this);

		[Association("LayoutCategoryObject-LayoutObjects")]
		public LayoutCategoryObject LayoutCategoryObject
		{
			set => SetPropertyValue(nameof(LayoutCategoryObject), ref _layoutCategoryObject, value);
			get => _layoutCategoryObject;
		}

		[Indexed] public long? MarkedForDeletionRecord
		{
			set => SetPropertyValue(nameof(MarkedForDeletionRecord), ref _markedForDeletionRecord, value);
			get => _markedForDeletionRecord;
		}

		public bool IsDefault
		{
			set => SetPropertyValue(nameof(IsDefault), ref _isDefault, value);
			get => _isDefault;
		}

		/// <summary>
		/// The unique index covers Name, LayoutCategoryObject and MarkedForDeletionRecord, so two
		/// layouts in one category may share a name only when their MarkedForDeletionRecord values
		/// differ.
		/// </summary>
		[Size(64)]
		[Indexed("LayoutCategoryObject;MarkedForDeletionRecord", Unique = true)]
		public string Name
		{
			set => SetPropertyValue(nameof(Name), ref _name, value);
			get => _name;
		}

		[Size(2048)]
		public string Description
		{
			set => SetPropertyValue(nameof(Description), ref _description, value);
			get => _description;
		}

		public byte[] LayoutData
		{
			set => SetPropertyValue(nameof(LayoutData), ref _layoutData, value);
			get => _layoutData;
		}

		public override void AfterConstruction()
		{
			base.AfterConstruction();
			// New layouts start with an empty name rather than null.
			Name = string.Empty;
			IsDefault = false;
			MarkedForDeletionRecord = null;
		}
	}
}
