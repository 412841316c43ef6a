/*
 * Editor view model for one formula object that exposes its parameters and includes as read-only
 * binding lists, each with a selected item, plus a title. Domain entries come in levels: base
 * entries, compatible entries, and the variables of the selected compatible entry, and each level
 * has its own selection, which makes these properties the state a formula editor binds to.
 */
using System.Collections.Generic;
using PortfolioManager.Collection.BindingList;
using PortfolioManager.DatabaseModel.Formula;
using PortfolioManager.Formula.Parameter;

public interface IFormulaEditorViewModel
{
    string Title { get; }
    FormulaObject FormulaObject { get; }
    ReadOnlyCustomBindingList<ParameterBaseObject> ParameterBaseObjects { get; }
    ReadOnlyCustomBindingList<IncludeObject> IncludeObjects { get; }
    IncludeObject SelectedIncludeObject { get; set; }
    ParameterBaseObject SelectedParameterObject { get; set; }
    IReadOnlyList<BaseDomainEntry> BaseDomainEntries { get; }
    BaseDomainEntry SelectedBaseDomainEntry { get; set; }
    IReadOnlyList<DomainEntryBase> CompatibleDomainEntries { get; set; }
    DomainEntryBase SelectedCompatibleDomainEntry { get; set; }
    IReadOnlyCollection<DomainEntryVariable> SelectedCompatibleDomainEntryVariables { get; set; }
    DomainEntryVariable SelectedDomainEntryVariable { get; set; }
}
