/*
 * Wraps a source object of any type and carries 25 untyped cell values beside it, each exposed as
 * a property whose setter routes through SetProperty from the base class. Callers either assign a
 * column property directly or pass a column name to SetColumnByName. SetColumnByName maps the name
 * to one property and then calls that same setter, so both paths share the same change handling.
 * The source reference is fixed at construction, while the column fields start as null and can be
 * replaced any number of times. No order of calls is required.
 */
using PortfolioManager.Util.Binding;

/// <summary>
/// Sealed, so the set of columns cannot grow by subclassing; adding a column means adding a field,
/// a property and a matching case in SetColumnByName.
/// </summary>
public sealed class RecordView<T0> : SimpleBindableObject
{
    /// <summary>
    /// Assigned only in the constructor and exposed without a setter, so unlike the columns it
    /// never goes through SetProperty.
    /// </summary>
    private readonly T0 source;

    /// <summary>
    /// Accepts any T0, including null or default values, without validation; all 25 column fields
    /// start as null.
    /// </summary>
    public RecordView(T0 source) {
      this.source = source;
    }

    public T0 Source
    {
      get
      {
        return this.source;
      }
    }

    /// <summary>
    /// Backing store for Column0; it holds any object, with value types boxed, and stays null until
    /// first set.
    /// </summary>
    private object column0;

    /// <summary>
    /// The getter returns the field directly, with no conversion, so callers must cast to the type
    /// they stored.
    /// </summary>
    public object Column0
    {
      get
      {
        return this.column0;
      }
      set {
        // Passes the backing field by reference, which lets SetProperty write it. It also passes a
        // lambda that reads the property and an anonymous object with one member named Column0.
        // That member is built from the getter's current value, which is the value before this
        // assignment.
        this.SetProperty(ref this.column0, value, () => this.Get(() => this.Column0), new { Column0 });
      }
    }

    private object column1;

    public object Column1
    {
      get
      {
        return this.column1;
      }
      set {
        // Same pattern as Column0: each setter names its own field and property in every argument,
        // and a mismatch left over from copying would pass another column's field or name.
        this.SetProperty(ref this.column1, value, () => this.Get(() => this.Column1), new { Column1 });
      }
    }

    private object column2;

    public object Column2
    {
      get
      {
        return this.column2;
      }
      set {
        this.SetProperty(ref this.column2, value, () => this.Get(() => this.Column2), new { Column2 });
      }
    }

    private object column3;

    public object Column3
    {
      get
      {
        return this.column3;
      }
      set {
        this.SetProperty(ref this.column3, value, () => this.Get(() => this.Column3), new { Column3 });
      }
    }

    private object column4;

    public object Column4
    {
      get
      {
        return this.column4;
      }
      set {
        this.SetProperty(ref this.column4, value, () => this.Get(() => this.Column4), new { Column4 });
      }
    }

    private object column5;

    public object Column5
    {
      get
      {
        return this.column5;
      }
      set {
        this.SetProperty(ref this.column5, value, () => this.Get(() => this.Column5), new { Column5 });
      }
    }

    private object column6;

    public object Column6
    {
      get
      {
        return this.column6;
      }
      set {
        this.SetProperty(ref this.column6, value, () => this.Get(() => this.Column6), new { Column6 });
      }
    }

    private object column7;

    public object Column7
    {
      get
      {
        return this.column7;
      }
      set {
        this.SetProperty(ref this.column7, value, () => this.Get(() => this.Column7), new { Column7 });
      }
    }

    private object column8;

    public object Column8
    {
      get
      {
        return this.column8;
      }
      set {
        this.SetProperty(ref this.column8, value, () => this.Get(() => this.Column8), new { Column8 });
      }
    }

    private object column9;

    public object Column9
    {
      get
      {
        return this.column9;
      }
      set {
        this.SetProperty(ref this.column9, value, () => this.Get(() => this.Column9), new { Column9 });
      }
    }

    private object column10;

    public object Column10
    {
      get
      {
        return this.column10;
      }
      set {
        this.SetProperty(ref this.column10, value, () => this.Get(() => this.Column10), new { Column10 });
      }
    }

    private object column11;

    public object Column11
    {
      get
      {
        return this.column11;
      }
      set {
        this.SetProperty(ref this.column11, value, () => this.Get(() => this.Column11), new { Column11 });
      }
    }

    private object column12;

    public object Column12
    {
      get
      {
        return this.column12;
      }
      set {
        this.SetProperty(ref this.column12, value, () => this.Get(() => this.Column12), new { Column12 });
      }
    }

    private object column13;

    public object Column13
    {
      get
      {
        return this.column13;
      }
      set {
        this.SetProperty(ref this.column13, value, () => this.Get(() => this.Column13), new { Column13 });
      }
    }

    private object column14;

    public object Column14
    {
      get
      {
        return this.column14;
      }
      set {
        this.SetProperty(ref this.column14, value, () => this.Get(() => this.Column14), new { Column14 });
      }
    }

    private object column15;

    public object Column15
    {
      get
      {
        return this.column15;
      }
      set {
        this.SetProperty(ref this.column15, value, () => this.Get(() => this.Column15), new { Column15 });
      }
    }

    private object column16;

    public object Column16
    {
      get
      {
        return this.column16;
      }
      set {
        this.SetProperty(ref this.column16, value, () => this.Get(() => this.Column16), new { Column16 });
      }
    }

    private object column17;

    public object Column17
    {
      get
      {
        return this.column17;
      }
      set {
        this.SetProperty(ref this.column17, value, () => this.Get(() => this.Column17), new { Column17 });
      }
    }

    private object column18;

    public object Column18
    {
      get
      {
        return this.column18;
      }
      set {
        this.SetProperty(ref this.column18, value, () => this.Get(() => this.Column18), new { Column18 });
      }
    }

    private object column19;

    public object Column19
    {
      get
      {
        return this.column19;
      }
      set {
        this.SetProperty(ref this.column19, value, () => this.Get(() => this.Column19), new { Column19 });
      }
    }

    private object column20;

    public object Column20
    {
      get
      {
        return this.column20;
      }
      set {
        this.SetProperty(ref this.column20, value, () => this.Get(() => this.Column20), new { Column20 });
      }
    }

    private object column21;

    public object Column21
    {
      get
      {
        return this.column21;
      }
      set {
        this.SetProperty(ref this.column21, value, () => this.Get(() => this.Column21), new { Column21 });
      }
    }

    private object column22;

    public object Column22
    {
      get
      {
        return this.column22;
      }
      set {
        this.SetProperty(ref this.column22, value, () => this.Get(() => this.Column22), new { Column22 });
      }
    }

    private object column23;

    public object Column23
    {
      get
      {
        return this.column23;
      }
      set {
        this.SetProperty(ref this.column23, value, () => this.Get(() => this.Column23), new { Column23 });
      }
    }

    private object column24;

    public object Column24
    {
      get
      {
        return this.column24;
      }
      set {
        this.SetProperty(ref this.column24, value, () => this.Get(() => this.Column24), new { Column24 });
      }
    }

    /// <summary>
    /// Assigns value to the column whose name equals columnName. When no name matches, it does
    /// nothing: there is no exception and no return value. The value passes through the chosen
    /// property's setter, so it is stored and handled exactly as a direct property assignment would
    /// be.
    /// </summary>
    public void SetColumnByName(string columnName, object value)
    {
      // Switches on a numeric hash so that at most one string comparison runs per call instead of
      // up to 25. Each case constant must equal ComputeHash of the name its Lookup returns, or
      // that column can never be set by name.
      switch (StringHasher.ComputeHash(columnName))
      {
        // Cases are ordered by ascending hash value, not by column index, so the column a case
        // assigns has to be read from its body; this first case sets Column7.
        case 638963280:
          // The hash only narrows the candidates. This ordinal, case-sensitive string comparison
          // confirms the match, so a different name that happens to share the hash leaves every
          // column untouched.
          if (columnName == ResourceStrings.Lookup(-467572948))
          {
            this.Column7 = value;
            break;
          }
          // A name with an equal hash but different text ends up here without assigning anything
          // or raising an error.
          break;
        case 655740899:
          if (columnName == ResourceStrings.Lookup(-467572974))
          {
            this.Column6 = value;
            break;
          }
          break;
        case 672518518:
          if (columnName == ResourceStrings.Lookup(-467572992))
          {
            this.Column5 = value;
            break;
          }
          break;
        case 689296137:
          if (columnName == ResourceStrings.Lookup(-467572874))
          {
            this.Column4 = value;
            break;
          }
          break;
        case 706073756:
          if (columnName == ResourceStrings.Lookup(-467572892))
          {
            this.Column3 = value;
            break;
          }
          break;
        case 722851375:
          if (columnName == ResourceStrings.Lookup(-467572886))
          {
            this.Column2 = value;
            break;
          }
          break;
        case 739628994:
          if (columnName == ResourceStrings.Lookup(-467572904))
          {
            this.Column1 = value;
            break;
          }
          break;
        case 756406613:
          if (columnName == ResourceStrings.Lookup(-467572914))
          {
            this.Column0 = value;
            break;
          }
          break;
        // Column9 and Column8 sit here, apart from Column0 to Column7, because their hash values
        // fall later in the sorted order.
        case 873849946:
          if (columnName == ResourceStrings.Lookup(-467573560))
          {
            this.Column9 = value;
            break;
          }
          break;
        case 890627565:
          if (columnName == ResourceStrings.Lookup(-467572930))
          {
            this.Column8 = value;
            break;
          }
          break;
        // Column10 to Column19 follow in an interleaved order (12, 13, 10, 11, 16, 17, 14, 15, 18,
        // 19), again purely by hash value.
        case 1449324240:
          if (columnName == ResourceStrings.Lookup(-467573532))
          {
            this.Column12 = value;
            break;
          }
          break;
        case 1466101859:
          if (columnName == ResourceStrings.Lookup(-467573513))
          {
            this.Column13 = value;
            break;
          }
          break;
        case 1482879478:
          if (columnName == ResourceStrings.Lookup(-467573542))
          {
            this.Column10 = value;
            break;
          }
          break;
        case 1499657097:
          if (columnName == ResourceStrings.Lookup(-467573547))
          {
            this.Column11 = value;
            break;
          }
          break;
        case 1516434716:
          if (columnName == ResourceStrings.Lookup(-467573600))
          {
            this.Column16 = value;
            break;
          }
          break;
        case 1533212335:
          if (columnName == ResourceStrings.Lookup(-467573581))
          {
            this.Column17 = value;
            break;
          }
          break;
        case 1549989954:
          if (columnName == ResourceStrings.Lookup(-467573626))
          {
            this.Column14 = value;
            break;
          }
          break;
        case 1566767573:
          if (columnName == ResourceStrings.Lookup(-467573615))
          {
            this.Column15 = value;
            break;
          }
          break;
        case 1617100430:
          if (columnName == ResourceStrings.Lookup(-467573694))
          {
            this.Column18 = value;
            break;
          }
          break;
        case 1633878049:
          if (columnName == ResourceStrings.Lookup(-467573667))
          {
            this.Column19 = value;
            break;
          }
          break;
        // These constants exceed int.MaxValue, so ComputeHash returns a wider or unsigned type,
        // and any new case constant must be a value of that same type.
        case 3999272065:
          if (columnName == ResourceStrings.Lookup(-467573720))
          {
            this.Column24 = value;
            break;
          }
          break;
        case 4016049684:
          if (columnName == ResourceStrings.Lookup(-467573735))
          {
            this.Column23 = value;
            break;
          }
          break;
        case 4032827303:
          if (columnName == ResourceStrings.Lookup(-467573746))
          {
            this.Column22 = value;
            break;
          }
          break;
        case 4049604922:
          if (columnName == ResourceStrings.Lookup(-467573633))
          {
            this.Column21 = value;
            break;
          }
          break;
        // This is the last case, and the switch has no default branch: a name matching none of the
        // 25 cases leaves every column with its previous value.
        case 4066382541:
          if (columnName == ResourceStrings.Lookup(-467573652))
          {
            this.Column20 = value;
            break;
          }
          break;
      }
    }
}
