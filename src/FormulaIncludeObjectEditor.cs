using System;
using System.Collections.Generic;
using PortfolioManager.DatabaseModel.Formula;

public sealed class FormulaIncludeObjectEditor : IncludeEditorBase<IIncludeWindow>
{
	private readonly IObjectCollection<IncludeObject> _Includes;

	public FormulaIncludeObjectEditor(IIncludeWindow context, UserSession session, IObjectCollection<IncludeObject> includes, IEnumerable<string> names)
		: base(context, session, includes.GetSession(), includes.DatabaseModelObjectCollection, GetInclude(includes), names)
	{
		_Includes = includes;
	}

	public override string Title => ResourceStrings.Lookup(-467479933);

	private static IncludeObject GetInclude(IObjectCollection<IncludeObject> includes)
	{
		// Looks up the include by an empty key array, so the collection is expected to hold a
		// single include. This runs before the base constructor, which receives the result.
		return includes.GetByKeys<IncludeObject>(Array.Empty<object>());
	}
}
