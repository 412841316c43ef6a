/*
 * Shows a user-defined grid whose columns come from a stored grid definition and whose rows come
 * from a subclass through LoadSourceRecords. When loading starts, the shown rows and columns are
 * cleared and rebuilt from the definition's column objects, sorted by Order, and each column's
 * position becomes both its binding key and its slot in _columnData. CreateLoadTask then turns
 * each source row into a RecordView by checking every cell against its column's value type; rows
 * that fail are reported and left out. OnLoadingCompleted adds the remaining records on the
 * dispatcher. Values are matched to columns by index, so column setup must be done before rows are
 * built or validated.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using PortfolioManager.Core;
using PortfolioManager.DatabaseModel;

public abstract class CustomGridPresenter< T> : GridViewPanelBase< RecordView< T>, DividendViewModel> {
	/// <summary>
	/// One descriptor per grid column, in the same order as the columns. Index i here pairs with
	/// the i-th value of every row, and the array is rebuilt each time loading starts.
	/// </summary>
	private ColumnDescriptor[] _columnData;
	/// <summary>
	/// Set as the grid's items source once, in the constructor, so clearing or filling this
	/// collection is what changes the grid's rows.
	/// </summary>
	private readonly ObservableRangeCollection< RecordView< T>> _items;
	private readonly TypeSafeObjectID< CustomGridObject> _customGridObjectID;
	
	/// <summary>
	/// Supplies the raw rows for one load, and an empty Optional means there is nothing to show.
	/// Each row's Data array is read by position against the column order built in
	/// initializeColumnData.
	/// </summary>
	protected abstract Optional< ListValuePair< CustomGridRow< T>, DividendViewModel>> LoadSourceRecords();
	////////////////////////////////////////////////////////////////////////////////////////////
	protected CustomGridPresenter( DocumentPanelManager panelManager, UserSession session, TypeSafeObjectID< CustomGridObject> customGridObjectID) : base( panelManager, session, string.Format( ResourceStrings.Lookup( -467574756), customGridObjectID.Oid)) {
		_items = new ObservableRangeCollection< RecordView< T>>();
		_customGridObjectID = customGridObjectID;
		
		// Bound once here; later loads change the contents of _items instead of replacing the
		// source.
		GetGrid().SetItemsSource( _items);
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	protected TypeSafeObjectID< CustomGridObject> GetGridObjectId() { return _customGridObjectID; }
	////////////////////////////////////////////////////////////////////////////////////////////
	private void initializeColumnData() {
		using ( var unitOfWork = new DevExpress.Xpo.UnitOfWork()) {
			CustomGridObject customGridObject;
			// If the definition is not found in this unit of work, an error is logged and no
			// columns are added, and _columnData keeps whatever it held before (null on the first
			// load).
			if ( !UserDataHolder.TryGetObjectInUnitOfWork( unitOfWork, GetGridObjectId(), out customGridObject)) { LogMessage( MessageType.Error, ResourceStrings.Lookup( -467574733)); return; }
			// Sorting by Order makes grid columns and descriptors follow the stored order. The
			// list is buffered because it is both counted and indexed below.
			var sortedCustomGridColumnObjects = EnumerableExtensions.ToBufferedList( customGridObject.CustomGridColumnObjects.OrderBy( customGridColumnObject => { return customGridColumnObject.Order; }));
			////////////
			int length = sortedCustomGridColumnObjects.Count;
			_columnData = new ColumnDescriptor[length];
			for ( var i = 0; i < length; i++) {
				// The key is built from position i, so the third column is formatted with 2.
				// applyColumnValue passes the same key to SetColumnByName, which ties each value
				// to its column.
				var binding = string.Format( ResourceStrings.Lookup( -467574274), i);
				var fieldName = sortedCustomGridColumnObjects[i].Name;
				var columnFormatType = sortedCustomGridColumnObjects[i].ColumnFormatType;
				
				var columnValueType = sortedCustomGridColumnObjects[i].ColumnValueType;
				_columnData[i] = new ColumnDescriptor { ValueType = columnValueType, FormatType = columnFormatType, ColumnName = fieldName, ColumnKey = binding };
				
				// The format type picks which grid helper adds the column. The value type is not
				// checked here; it is checked only when cell values are applied.
				switch ( columnFormatType) {
				case ColumnFormatType.Standard:
					GetGrid().AddPlainColumn( binding, fieldName, null);
					break;
				case ColumnFormatType.Html:
					GetGrid().AddHtmlColumn( binding, fieldName, null);
					break;
				case ColumnFormatType.Decimal:
					GetGrid().AddBoolColumnA( binding, fieldName, false, null);
					break;
				case ColumnFormatType.Integer:
					GetGrid().AddLinkColumn( binding, fieldName, false, null);
					break;
				case ColumnFormatType.Percent:
					GetGrid().AddObjectColumn( binding, fieldName, false, null);
					break;
				default:
					// An unknown format type throws after earlier columns have already been added
					// to the grid.
					throw new InvalidEnumException( sortedCustomGridColumnObjects[i].ColumnFormatType, ResourceStrings.Lookup( -467574386));
				}
			}
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnLoadingStarted() {
		base.OnLoadingStarted();
		
		// BeginDataUpdate and EndDataUpdate wrap the clear and the rebuild so the grid refreshes
		// once.
		GetGrid().Grid.BeginDataUpdate();
		
		_items.Clear();				// remove all currently displayed records
		GetGrid().ClearColumns();
		// Must run after ClearColumns, or the grid would hold both the old and the new column
		// sets.
		initializeColumnData();
		
		GetGrid().Grid.EndDataUpdate();
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	protected override sealed Optional< ListValuePair< RecordView< T>, DividendViewModel>> CreateLoadTask() {
		var xMaybe = LoadSourceRecords();
		if ( xMaybe.HasValue()) {
			// Capacity is set to the source row count, which is the most records that can be kept.
			var records = new ResultList< RecordView< T>>( xMaybe.Value.GetItems().Count);
			foreach ( var row in xMaybe.Value.GetItems()) {
				var record = createRecord( row);
				// A failing row adds its error to a job and is dropped, while the other rows still
				// load: 10 source rows with 2 failures give 8 records and 2 messages.
				if ( record.ResultType == Views.ResultKind.Error) {
					CreateJob().AddErrorMessage( record.Error);
				} else {
					records.Add( record.Value);
				}
			}
			// The default DividendViewModel is paired with the records.
			return OptionFactory.Some( new ListValuePair< RecordView< T>, DividendViewModel>( records, DividendViewModel.GetDefault()));
		}
		// Returned when the source yields nothing, so OnLoadingCompleted adds no rows.
		return OptionFactory.GetSharedInstance();
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnLoadingCompleted( Optional< ListValuePair< RecordView< T>, DividendViewModel>> result) {
		base.OnLoadingCompleted( result);
		
		// Posted to the host dispatcher at Background priority, so _items changes on the
		// dispatcher's thread and after this method has returned.
		GetHost().GetDispatcher().BeginInvoke( new Action(() => {
			GetGrid().Grid.BeginDataUpdate();
			if ( result.HasValue()) {
				_items.AddRange( result.Value.GetItems());
			}
			GetGrid().Grid.EndDataUpdate();
		}), DispatcherPriority.Background);
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	protected void ValidateRow( RecordView< T> record, Result< object>[] values) {
		var error = applyValues( record, values);
		if ( error.HasValue()) {
			CreateJob().AddErrorMessage( error.Value);
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	private static Optional< ErrorResult> applyColumnValue( RecordView< T> record, ColumnDescriptor column, Result< object> value) {
		// A cell that already holds an error becomes a message naming the column, whether the
		// error came as a message or as an exception. No type check is done for it.
		if ( value.ResultType == Views.ResultKind.Error) {
			switch ( value.Error.ErrorType) {
			case Views.ErrorReportKind.ErrorMessage:
				return new ErrorResult( string.Format( ResourceStrings.Lookup( -467574358), column.ColumnName, value.Error.ErrorMessage));
			case Views.ErrorReportKind.Exception:
				return new ErrorResult( string.Format( ResourceStrings.Lookup( -467574358), column.ColumnName, value.Error.Exception.Message));
			default:
				throw new InvalidEnumException( value.Error.ErrorType, ResourceStrings.Lookup( -467574426));
			}
		}
		// Each value type accepts only matching runtime values. A mismatch returns an error naming
		// the column and the value's actual type, and leaves the record unchanged.
		switch ( column.ValueType) {
		case ColumnValueType.Boolean:
			if ( value.Value is bool) {
				record.SetColumnByName( column.ColumnKey, value.Value);
				return OptionFactory.GetSharedInstance();
			}
			return new ErrorResult( string.Format( ResourceStrings.Lookup( -467574514), column.ColumnName, value.Value.GetType()));
		case ColumnValueType.String:
			// String columns accept any value and store its ToString text.
			record.SetColumnByName( column.ColumnKey, value.Value.ToString());
			return OptionFactory.GetSharedInstance();
		case ColumnValueType.Decimal:
			// Decimal columns accept whatever IsFractional accepts and store the value
			// unconverted.
			if ( NumericTypeChecks.IsFractional( value.Value)) {
				record.SetColumnByName( column.ColumnKey, value.Value);
				return OptionFactory.GetSharedInstance();
			}
			return new ErrorResult( string.Format( ResourceStrings.Lookup( -467572997), column.ColumnName, value.Value.GetType()));
		case ColumnValueType.DateTime:
			if ( value.Value is DateTime) {
				record.SetColumnByName( column.ColumnKey, value.Value);
				return OptionFactory.GetSharedInstance();
			}
			return new ErrorResult( string.Format( ResourceStrings.Lookup( -467573164), column.ColumnName, value.Value.GetType()));
		default:
			throw new InvalidEnumException( column.ValueType, ResourceStrings.Lookup( -467574426));
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	private Result< RecordView< T>> createRecord( CustomGridRow< T> row) {
		// The record wraps the row's source object before any column value is set.
		var record = new RecordView< T>( row.GetSource());
		var error = applyValues( record, row.Data);
		// On failure the ErrorResult is returned as the failed Result, and createRecord's caller
		// drops the row.
		if ( error.HasValue()) { return error.Value; }
		return ValueResult.Wrap( record);
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	private Optional< ErrorResult> applyValues( RecordView< T> record, Result< object>[] values) {
		// Stops at the first failing column. The loop runs over values, so a row must not have
		// more values than _columnData has columns, and a shorter row leaves its trailing columns
		// unset.
		for ( var i = 0; i < values.Length; i++) {
			var error = applyColumnValue( record, _columnData[i], values[i]);
			if ( error.HasValue()) { return error; }
		}
		return OptionFactory.GetSharedInstance();
	}
	////////////////////////////////////////////////////////////////////////////////////////////
	private struct ColumnDescriptor {
		public ColumnValueType ValueType;
		public ColumnFormatType FormatType;
		public string ColumnName;
		public string ColumnKey;
	}
	////////////////////////////////////////////////////////////////////////////////////////////
}
