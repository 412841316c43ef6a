/*
 * Chooses a WPF data template from the JSON token type of each row: objects get ObjectTemplate,
 * arrays get ArrayTemplate and any other token type gets DefaultTemplate. Subclasses decide which
 * items qualify and how their token type is read; null and items that don't qualify fall through
 * to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;

namespace Views
{
    public abstract class JsonTokenTemplateSelector : DataTemplateSelector
    {
        private DataTemplate _defaultTemplate;
        private DataTemplate _arrayTemplate;
        private DataTemplate _objectTemplate;

        public DataTemplate DefaultTemplate
        {
            get => this._defaultTemplate;
            set => this._defaultTemplate = value;
        }

        public DataTemplate ArrayTemplate
        {
            get => this._arrayTemplate;
            set => this._arrayTemplate = value;
        }

        public DataTemplate ObjectTemplate
        {
            get => this._objectTemplate;
            set => this._objectTemplate = value;
        }

        /// <summary>
        /// An unassigned template property yields null here rather than the base selection, so a
        /// qualifying item whose template was never set gets no template from this selector.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null && this.CanSelectByToken(item))
            {
                switch (this.GetTokenType(item))
                {
                    case JTokenType.Object:
                        return this._objectTemplate;
                    case JTokenType.Array:
                        return this._arrayTemplate;
                    default:
                        return this._defaultTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }

        protected abstract JTokenType GetTokenType(object row);

        protected abstract bool CanSelectByToken(object row);
    }
}
