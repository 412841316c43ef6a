/*
 * Holds the settings for reading a custom CSV file in one private struct, and each public property
 * reads or writes a single field of that struct. Editing is transactional through IEditableObject:
 * BeginEdit pushes a copy of the current struct, EndEdit drops that copy to keep the new values,
 * and CancelEdit pops it back as the current settings. Calls must be paired, each EndEdit or
 * CancelEdit following its own BeginEdit, and nested edits unwind in reverse order.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using PortfolioManager.Util.Binding;

namespace PortfolioManager.ImportTransaction.Core
{
  public class CsvConfigurationModel : SimpleBindableObject, IReadOnlyCustomCsvConfiguration, IEditableObject
  {
    /// <summary>
    /// Being a struct, every assignment or push copies all seven fields, so each stacked snapshot
    /// stays independent of later edits to the current settings.
    /// </summary>
    private struct SettingsSnapshot
    {
      public int LinesToSkip;

      public bool AllowComments2;

      public char Comment2;

      public string Delimiter2;

      public bool HasHeaderRecord2;

      public bool IgnoreQuotes2;

      public char Quote2;
    }

    private SettingsSnapshot _csvConfiguration;
    private readonly Stack<SettingsSnapshot> _undoRedoStack;

    public CsvConfigurationModel()
    {
      this._undoRedoStack = new Stack<SettingsSnapshot>();
      // Defaults: no lines skipped, comments allowed and starting with '#', fields split on ';', a
      // header row expected, and quotes honoured using '"'.
      this._csvConfiguration = new SettingsSnapshot
      {
        LinesToSkip = 0,
        AllowComments2 = true,
        Comment2 = '#',
        Delimiter2 = ";",
        HasHeaderRecord2 = true,
        IgnoreQuotes2 = false,
        Quote2 = '"'
      };
    }

    #region IReadOnlyCustomCsvConfiguration interface

    public int NumberOfLinesToSkip
    {
      get { return this._csvConfiguration.LinesToSkip; }

      // The ref points into the struct field itself, so SetProperty writes straight into the
      // current snapshot; the other setters below work the same way.
      set { this.SetProperty(ref this._csvConfiguration.LinesToSkip, value, nameof(this.NumberOfLinesToSkip)); }
    }

    public bool AllowComments
    {
      get { return this._csvConfiguration.AllowComments2; }

      set { this.SetProperty(ref this._csvConfiguration.AllowComments2, value, nameof(AllowComments)); }
    }

    public char Comment
    {
      get { return this._csvConfiguration.Comment2; }

      set { this.SetProperty(ref this._csvConfiguration.Comment2, value, nameof(this.Comment)); }
    }

    public string Delimiter
    {
      get { return this._csvConfiguration.Delimiter2; }

      set { this.SetProperty(ref this._csvConfiguration.Delimiter2, value, nameof(this.Delimiter)); }
    }

    public bool HasHeaderRecord
    {
      get { return this._csvConfiguration.HasHeaderRecord2; }

      set { this.SetProperty(ref this._csvConfiguration.HasHeaderRecord2, value, nameof(this.HasHeaderRecord)); }
    }

    public bool IgnoreQuotes
    {
      get { return this._csvConfiguration.IgnoreQuotes2; }

      set { this.SetProperty(ref this._csvConfiguration.IgnoreQuotes2, value, nameof(this.IgnoreQuotes)); }
    }

    public char Quote
    {
      get { return this._csvConfiguration.Quote2; }

      set { this.SetProperty(ref this._csvConfiguration.Quote2, value, nameof(Quote)); }
    }

    #endregion

    #region IEditableObject interface

    public void BeginEdit()
    {
      // Pushes a copy of the current values; a second BeginEdit before ending the first stacks
      // another copy, and it is consumed first.
      this._undoRedoStack.Push(this._csvConfiguration);
    }

    public void EndEdit()
    {
      // Keeps the edited values and discards the saved copy; called without a matching BeginEdit,
      // Pop on the empty stack throws InvalidOperationException.
      this._undoRedoStack.Pop();
    }

    public void CancelEdit()
    {
      // Replaces every setting at once with the copy saved by the matching BeginEdit, which also
      // throws if no edit was begun.
      this._csvConfiguration = this._undoRedoStack.Pop();

      // An empty property name is the usual INotifyPropertyChanged signal that all properties may
      // have changed, since any of them could be restored here.
      this.RaisePropertyChanged(string.Empty);
    }
    #endregion
  }
}
