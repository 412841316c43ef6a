/*
 * Stores one column mapping of a CSV import template as an XPO object. It says how the column is
 * located (by name or by index), which field type it fills, an optional parameter value, and a
 * preprocessing type with its code and a new column name. Each column belongs to one
 * CsvDataTemplateObject through a two-way association. Setters go through SetPropertyValue so XPO
 * tracks changes, and AfterConstruction sets the defaults.
 */
using DevExpress.Xpo;
using PortfolioManager.ImportTransaction.Core;

namespace PortfolioManager.DatabaseModel.ImportTransaction
{
   public class CsvDataColumnObject : ModelObjectBase
    {
        public CsvDataColumnObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cached typed identifier, built on the first read of the property below.
        /// </summary>
        Core.TypeSafeObjectID<CsvDataColumnObject> _TypeSafeCsvDataColumnObjectID;
        [NonPersistent]
        public Core.TypeSafeObjectID<CsvDataColumnObject> TypeSafeCsvDataColumnObjectID
        {
            get
            {
                // Assigned from this through an implicit conversion on first access, then reused
                // on later reads.
                if (_TypeSafeCsvDataColumnObjectID == null) _TypeSafeCsvDataColumnObjectID = this;
                return _TypeSafeCsvDataColumnObjectID;
            }
        }

        CsvDataTemplateObject FCsvDataTemplateObject;
        /// <summary>
        /// The association name must match the one on CsvDataTemplateObject.CsvDataColumnObjects so
        /// XPO pairs this reference with that collection.
        /// </summary>
        [Association("CsvDataTemplateObject-CsvDataColumnObjects")]
        public CsvDataTemplateObject CsvDataTemplateObject
        {
            get { return FCsvDataTemplateObject; }
            set { SetPropertyValue<CsvDataTemplateObject>(nameof(CsvDataTemplateObject), ref FCsvDataTemplateObject, value); }
        }


        bool FUseColumnName;
        public bool UseColumnName
        {
            get { return FUseColumnName; }
            set { SetPropertyValue(nameof(UseColumnName), ref FUseColumnName, value); }
        }

        int FColumnIndex;
        public int ColumnIndex
        {
            get { return FColumnIndex; }
            set { SetPropertyValue(nameof(ColumnIndex), ref FColumnIndex, value); }
        }

        string FColumnName;
        [Size(64)]
        public string ColumnName
        {
            get { return FColumnName; }
            set { SetPropertyValue(nameof(ColumnName), ref FColumnName, value); }
        }

        FieldType FFieldType;
        /// <summary>
        /// Unique index over FieldType, CsvDataTemplateObject and GCRecord, so a template can map
        /// each FieldType to at most one column. Rows that XPO has marked deleted carry a non-null
        /// GCRecord, so they don't collide with new ones.
        /// </summary>
        [Indexed((nameof(CsvDataTemplateObject)+";" + nameof(GCRecord)), Unique = true)]
        public FieldType FieldType
        {
            get { return FFieldType; }
            set { SetPropertyValue(nameof(FieldType), ref FFieldType, value); }
        }

        string FParameterValue;
        [Size(50)]
        public string ParameterValue
        {
            get { return FParameterValue; }
            set { SetPropertyValue(nameof(ParameterValue), ref FParameterValue, value); }
        }

        PreprocessingType FPreprocessingType;
        public PreprocessingType PreprocessingType
        {
            get { return FPreprocessingType; }
            set { SetPropertyValue(nameof(PreprocessingType), ref FPreprocessingType, value); }
        }

        string FPreprocessingCode;
        [Size(65536)]
        public string PreprocessingCode
        {
            get { return FPreprocessingCode; }
            set { SetPropertyValue(nameof(PreprocessingCode), ref FPreprocessingCode, value); }
        }

        string FNewColumnName;
        [Size(64)]
        public string NewColumnName
        {
            get { return FNewColumnName; }
            set { SetPropertyValue(nameof(NewColumnName), ref FNewColumnName, value); }
        }

        /// <summary>
        /// XPO runs AfterConstruction only for newly created objects, not for ones loaded from the
        /// database. ColumnIndex, FieldType, ParameterValue and NewColumnName keep their type
        /// defaults.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            UseColumnName = true;
            ColumnName = string.Empty;
            PreprocessingType = PreprocessingType.None;
            PreprocessingCode = string.Empty;
        }

    }
}
