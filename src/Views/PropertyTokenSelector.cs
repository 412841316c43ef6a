/*
 * Template selector for JSON tree nodes that accepts JProperty items and chooses the template from
 * the type of the property's value, such as JTokenType.Object.
 */
using Newtonsoft.Json.Linq;

#nullable enable

namespace Views {

	public sealed class PropertyTokenSelector : JsonTokenTemplateSelector {

		protected override JTokenType GetTokenType(object jTokenObject) {
			return ((JProperty)jTokenObject).Value.Type;
		}

		protected override bool CanSelectByToken(object jTokenObject) {
			return jTokenObject is JProperty;
		}
	}
}
