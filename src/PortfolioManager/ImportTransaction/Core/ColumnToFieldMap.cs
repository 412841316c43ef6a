/*
 * Pairs one source column name, fixed at construction, with the field type it maps to and an
 * optional parameter value; the field type starts out as None.
 */
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core
{
  public class ColumnToFieldMap : SimpleBindableObject
  {
    private readonly string _columnName;
    private FieldType _fieldType;
    private string _parameterValue;

    public ColumnToFieldMap(string columnName)
    {
      this._columnName = columnName;
      this.FieldType = FieldType.None;
    }

    public string ColumnName
    {
      get { return this._columnName; }
    }

    public FieldType FieldType
    {
      get { return this._fieldType; }
      set { this.SetProperty(ref this._fieldType, value, nameof(FieldType)); }
    }

    public string ParameterValue
    {
      get { return this._parameterValue; }
      // Assigned directly rather than through SetProperty, unlike FieldType, so writes here do not
      // pass through the bindable-object helper.
      set { this._parameterValue = value; }
    }
  }
}
