/*
 * Holds the bindable state for the first page of a transaction import: the chosen CSV source type,
 * plugin, data template and file path, the loaded table with its column-to-field maps and per-row
 * errors, and flags for the page's display. Each writable property stores its value through
 * SetProperty, passing an expression that names the property itself. The three computed flags hold
 * no field of their own and are recalculated on every read from the current selections.
 * InitializePropertyDependencyTree ties each flag to the stored property it reads, so a change of
 * the selection also counts as a change of the flag.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using PortfolioManager.CSV;
using PortfolioManager.DatabaseModel.ImportTransaction;
using PortfolioManager.ImportTransaction.Core;
using PortfolioManager.ImportTransaction.Core.Plugin;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;

#endregion

namespace PortfolioManager.UI.Window.ImportTransaction {
	public class Page1Model : SimpleBindableObject {
		private readonly CsvConfigurationModel csvConfigurationModel;
		/// <summary>
		/// The loader is handed out as is by CsvSourcePluginInfos, so it also serves as the
		/// read-only list of plugin infos.
		/// </summary>
		private readonly CsvSourcePluginLoader csvSourcePluginInfos;

		private CsvDataTemplateObject selectedCsvDataTemplateObject;
		private Common.CsvSourceType selectedCsvSourceType;
		private CsvSourcePluginInfo selectedCsvSourcePluginInfo;
		private string selectedFilePath;
		private DataTable dataTable;
		private IList<ColumnToFieldMap> columnToFieldMaps;
		private IReadOnlyDictionary<int, Errors> errorsByRow;

		private Page1ContentControlTemplateType contentControlTemplateType;
		private string loadingMessage;
		private bool showNext;
		private bool isUiEnabled;

		/// <summary>
		/// The page starts with the Empty content template and the UI enabled; the selections, file
		/// path, table, maps and errors keep their defaults until they are set.
		/// </summary>
		public Page1Model(UserDataHolder session) : base() {
			this.csvConfigurationModel = new CsvConfigurationModel();
			// The plugin list is built from the given session, so each page instance gets its own
			// loader.
			this.csvSourcePluginInfos = new CsvSourcePluginLoader(session);
			this.contentControlTemplateType = Page1ContentControlTemplateType.Empty;
			this.isUiEnabled = true;
		}

		public override void InitializePropertyDependencyTree(PropertyDependencyTree<string, string> propertyDependencyTree) {
			base.InitializePropertyDependencyTree(propertyDependencyTree);

			// The computed flags have no setter of their own, so each entry links a flag to the
			// stored property its getter reads; dropping an entry leaves that flag unlinked when
			// the selection changes.
			this.PropertyChangeDependsOn(
				propertyDependencyTree,
				() => this.IsSelectedCsvSourceTypeFileOrScript,
				() => this.SelectedCsvSourceType
			);

			this.PropertyChangeDependsOn(
				propertyDependencyTree,
				() => this.IsSelectedCsvSourceTypePlugin,
				() => this.SelectedCsvSourceType
			);

			this.PropertyChangeDependsOn(
				propertyDependencyTree,
				() => this.IsCsvSourcePluginInfoSelectedAndHasSettings,
				() => this.SelectedCsvSourcePluginInfo
			);
		}

		public CsvConfigurationModel CsvConfigurationModel => this.csvConfigurationModel;
		public IReadOnlyList<CsvSourcePluginInfo> CsvSourcePluginInfos => this.csvSourcePluginInfos;

		public CsvDataTemplateObject SelectedCsvDataTemplateObject {
			get => this.selectedCsvDataTemplateObject;
			set => this.SetProperty(ref this.selectedCsvDataTemplateObject, value, () => this.SelectedCsvDataTemplateObject);
		}

		public Common.CsvSourceType SelectedCsvSourceType {
			get => this.selectedCsvSourceType;
			set => this.SetProperty(ref this.selectedCsvSourceType, value, () => this.SelectedCsvSourceType);
		}

		public CsvSourcePluginInfo SelectedCsvSourcePluginInfo {
			get => this.selectedCsvSourcePluginInfo;
			set => this.SetProperty(ref this.selectedCsvSourcePluginInfo, value, () => this.SelectedCsvSourcePluginInfo);
		}

		public string SelectedFilePath {
			get => this.selectedFilePath;
			set => this.SetProperty(ref this.selectedFilePath, value, () => this.SelectedFilePath);
		}

		public bool IsCsvSourcePluginInfoSelectedAndHasSettings {
			get {
				// A missing plugin gives false before Settings is read, so a cleared selection
				// never dereferences null.
				if (this.SelectedCsvSourcePluginInfo == null) {
					return false;
				}
				else {
					bool hasSettings = this.SelectedCsvSourcePluginInfo.Settings.HasValue();
					return hasSettings;
				}
			}
		}

		public bool IsSelectedCsvSourceTypeFileOrScript {
			get {
				// The enum's zero value counts as file-or-script whichever member it names, so a
				// selection that was never set still returns true; any other value returns true
				// only for CsvScript.
				if (this.SelectedCsvSourceType == default) {
					return true;
				}
				else {
					bool isSelectedCsvSourceTypeFileOrScript = this.SelectedCsvSourceType == Common.CsvSourceType.CsvScript;
					return isSelectedCsvSourceTypeFileOrScript;
				}
			}
		}

		public bool IsSelectedCsvSourceTypePlugin {
			get {
				// Both type flags can be true at once only if CsvPlugin is the enum's zero value.
				bool isSelectedCsvSourceTypePlugin = this.SelectedCsvSourceType == Common.CsvSourceType.CsvPlugin;
				return isSelectedCsvSourceTypePlugin;
			}
		}

		public DataTable DataTable {
			get => this.dataTable;
			set => this.SetProperty(ref this.dataTable, value, () => this.DataTable);
		}

		public IList<ColumnToFieldMap> ColumnToFieldMaps {
			get => this.columnToFieldMaps;
			set => this.SetProperty(ref this.columnToFieldMaps, value, () => this.ColumnToFieldMaps);
		}

		public IReadOnlyDictionary<int, Errors> ErrorsByRow {
			get => this.errorsByRow;
			set => this.SetProperty(ref this.errorsByRow, value, () => this.ErrorsByRow);
		}

		public Page1ContentControlTemplateType ContentControlTemplateType {
			get => this.contentControlTemplateType;
			set => this.SetProperty(ref this.contentControlTemplateType, value, () => this.ContentControlTemplateType);
		}

		public string LoadingMessage {
			get => this.loadingMessage;
			set => this.SetProperty(ref this.loadingMessage, value, () => this.LoadingMessage);
		}

		public bool ShowNext {
			get => this.showNext;
			set => this.SetProperty(ref this.showNext, value, () => this.ShowNext);
		}

		public bool IsUiEnabled {
			get => this.isUiEnabled;
			set => this.SetProperty(ref this.isUiEnabled, value, () => this.IsUiEnabled);
		}
	}
}
