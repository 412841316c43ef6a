using System.Collections.Generic;
using PortfolioManager.DatabaseModel.Formula;

/// <summary>
/// Edits an include of a formula that is already stored (IncludeMapWindow): the include is the
/// collection's current one, checked against the collection's others; FormulaIncludeObjectEditor is
/// its counterpart for a new include.
/// </summary>
public sealed class EditIncludeObjectEditor : IncludeEditorBase<IIncludeWindow>
{
    public EditIncludeObjectEditor(IIncludeWindow context, UserSession session, IReadOnlyModelCollection<IncludeObject, IncludeObject> includes, IEnumerable<string> names)
        : base(context, session, includes.GetSession(), includes.GetModels(), includes.Current(), names)
    {
    }

    public override string Title => ResourceStrings.Lookup(-467479933);
}
