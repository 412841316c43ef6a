/*
 * Stores a named CSV import template as an XPO object. It holds the reader settings (lines to
 * skip, comments, header row, delimiter, quoting) and owns the CsvDataColumnObject mappings.
 * Import code can read these settings through IReadOnlyCustomCsvConfiguration. Setters go through
 * SetPropertyValue for change tracking, and AfterConstruction supplies the defaults for a new
 * template.
 */
using DevExpress.Xpo;
using PortfolioManager.ImportTransaction.Core;
using System.Collections.Generic;

namespace PortfolioManager.DatabaseModel.ImportTransaction
{
    public class CsvDataTemplateObject : ModelObjectBase, IReadOnlyCustomCsvConfiguration
    {
        public CsvDataTemplateObject(UnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Cached typed identifier, created from this on the first read of the property below and
        /// reused afterwards.
        /// </summary>
        Core.TypeSafeObjectID<CsvDataTemplateObject> _TypeSafeCsvDataTemplateObjectID;
        [NonPersistent]
        public Core.TypeSafeObjectID<CsvDataTemplateObject> TypeSafeCsvDataTemplateObjectID
        {
            get
            {
                if (_TypeSafeCsvDataTemplateObjectID == null) _TypeSafeCsvDataTemplateObjectID = this;
                return _TypeSafeCsvDataTemplateObjectID;
            }
        }

        /// <summary>
        /// This is the other end of CsvDataColumnObject.CsvDataTemplateObject, and the string
        /// passed to GetList must equal this property's name. ExplicitLoading asks XPO to load the
        /// columns together with the template.
        /// </summary>
        [Association("CsvDataTemplateObject-CsvDataColumnObjects"), ExplicitLoading]
        public IList<CsvDataColumnObject> CsvDataColumnObjects
        {
            get { return GetList<CsvDataColumnObject>("CsvDataColumnObjects"); }
        }

        string FName;
        /// <summary>
        /// The unique index keeps two templates from sharing a name, and the size caps the column
        /// at 64 characters.
        /// </summary>
        [Size(64), Indexed(Unique = true)]
        public string Name
        {
            get { return FName; }
            set { SetPropertyValue(nameof(Name), ref FName, value); }
        }

        string FDescription;
        [Size(2048)]
        public string Description
        {
            get { return FDescription; }
            set { SetPropertyValue(nameof(Description), ref FDescription, value); }
        }

        int FNumberOfLinesToSkip;
        public int NumberOfLinesToSkip
        {
            get { return FNumberOfLinesToSkip; }
            set { SetPropertyValue(nameof(NumberOfLinesToSkip), ref FNumberOfLinesToSkip, value); }
        }

        bool FAllowComments;
        public bool AllowComments
        {
            get { return FAllowComments; }
            set { SetPropertyValue(nameof(AllowComments), ref FAllowComments, value); }
        }

        char FComment;
        public char Comment
        {
            get { return FComment; }
            set { SetPropertyValue(nameof(Comment), ref FComment, value); }
        }


        bool FHasHeaderRecord;
        public bool HasHeaderRecord
        {
            get { return FHasHeaderRecord; }
            set { SetPropertyValue(nameof(HasHeaderRecord), ref FHasHeaderRecord, value); }
        }

        string FDelimiter;
        /// <summary>
        /// Kept as a string of up to five characters, unlike the single-char Comment and Quote, so
        /// a delimiter may span several characters.
        /// </summary>
        [Size(5)]
        public string Delimiter
        {
            get { return FDelimiter; }
            set { SetPropertyValue(nameof(Delimiter), ref FDelimiter, value); }
        }


        char FQuote;
        public char Quote
        {
            get { return FQuote; }
            set { SetPropertyValue(nameof(Quote), ref FQuote, value); }
        }

        bool FIgnoreQuotes;
        public bool IgnoreQuotes
        {
            get { return FIgnoreQuotes; }
            set { SetPropertyValue(nameof(IgnoreQuotes), ref FIgnoreQuotes, value); }
        }

        /// <summary>
        /// These defaults apply only to new templates: a semicolon delimiter, double-quote quoting,
        /// '#' comments enabled, a header row expected, and no lines skipped.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Name = string.Empty;
            Description = string.Empty;
            NumberOfLinesToSkip = 0;
            AllowComments = true;
            Comment = '#';
            HasHeaderRecord = true;
            Delimiter = ";";
            Quote = '"';
            IgnoreQuotes = false;
        }

    }
}
