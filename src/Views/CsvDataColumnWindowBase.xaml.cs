namespace Views
{
    /// <summary>
    /// Base of the new/edit CSV data column dialogs: the column's fields, its preprocessing code
    /// (the formula text the column view model reads and sets) and a test value for the code.
    /// </summary>
    public abstract partial class CsvDataColumnWindowBase : TradingDialogs, IFormulaDocument
    {
        protected CsvDataColumnWindowBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The preprocessing code as edited.
        /// </summary>
        public string GetFormulaKey()
        {
            return codeEditor.Text;
        }

        public void SetFormulaText(string key)
        {
            codeEditor.Text = key ?? string.Empty;
        }

        /// <summary>
        /// The value the code is tested on; an empty box is handed on, the view model reports it.
        /// </summary>
        public bool TryGetFormulaText(out string key)
        {
            key = testValueBox.Text;
            return true;
        }
    }
}
