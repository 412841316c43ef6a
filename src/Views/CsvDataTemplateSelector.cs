/*
 * Picks a WPF DataTemplate for an item by testing, in a fixed order, which setting interface the
 * item implements, and returns the template held in the matching property. Items that are null,
 * are not ISettingItem, or match none of the tests fall through to the base selector.
 */
namespace Views
{
    using System.Windows;
    using System.Windows.Controls;

    public sealed class CsvDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template property is meant to be set from XAML or code; a property left unset makes
        /// the selector return null for items that map to it.
        /// </summary>
        public DataTemplate IntegerTemplate { get; set; }
        public DataTemplate ErrorRowTemplate { get; set; }
        public DataTemplate ValueRowTemplate { get; set; }
        public DataTemplate SummaryTemplate { get; set; }
        public DataTemplate NoteTemplate { get; set; }
        public DataTemplate GroupTemplate { get; set; }
        public DataTemplate TotalTemplate { get; set; }
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate FooterTemplate { get; set; }
        public DataTemplate BlankRowTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null && item is ISettingItem)
            {
                var csvDataTemplateItem = item as ISettingItem;

                // The first matching test wins, so an item that implements several of these
                // interfaces gets the earliest template; for example, an item that is both
                // IStringSetting2 and IStringSetting gets StringTemplate, never FooterTemplate.
                if (csvDataTemplateItem is IIntSetting)
                    return IntegerTemplate;

                else if (csvDataTemplateItem is IStringPreference)
                    return ErrorRowTemplate;

                else if (csvDataTemplateItem is IBooleanSetting)
                    return NoteTemplate;

                else if (csvDataTemplateItem is IDoubleSetting)
                    return ValueRowTemplate;

                else if (csvDataTemplateItem is IFloatSetting)
                    return SummaryTemplate;

                else if (csvDataTemplateItem is IDateTimeSetting)
                    return GroupTemplate;

                else if (csvDataTemplateItem is IEnumSetting)
                    return TotalTemplate;

                else if (csvDataTemplateItem is IStringSetting2)
                    return StringTemplate;

                else if (csvDataTemplateItem is IStringSetting)
                    return FooterTemplate;

                else if (csvDataTemplateItem is ITextSetting)
                    return BlankRowTemplate;
            }

            // The base DataTemplateSelector returns null here, which leaves WPF to use its default
            // item presentation.
            return base.SelectTemplate(item, container);
        }
    }
}
