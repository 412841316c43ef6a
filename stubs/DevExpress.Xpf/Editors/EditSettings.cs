// Stand-in for DevExpress.Xpf.Editors.Settings: descriptions of an editor (combo box, check box,
// date) that a bar edit item or a grid column turns into a WPF control bound to its value.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DevExpress.Xpf.Editors.Settings
{
    public abstract class BaseEditSettings : DependencyObject
    {
        /// <summary>
        /// A new WPF editor for this description whose value is bound two-way to the given
        /// property of source.
        /// </summary>
        public abstract FrameworkElement CreateEditor(object source, DependencyProperty valueProperty);

        protected static Binding ValueBinding(object source, DependencyProperty valueProperty)
        {
            return new Binding(valueProperty.Name) { Source = source, Mode = BindingMode.TwoWay };
        }
    }

    /// <summary>A plain text editor.</summary>
    public class TextEditSettings : BaseEditSettings
    {
        public override FrameworkElement CreateEditor(object source, DependencyProperty valueProperty)
        {
            var edit = new TextEdit { MinWidth = 60 };
            edit.SetBinding(TextEdit.EditValueProperty, ValueBinding(source, valueProperty));
            return edit;
        }
    }

    /// <summary>
    /// A combo box over ItemsSource showing DisplayMember and, when ValueMember is set, giving
    /// that member as its value.
    /// </summary>
    public class ComboBoxEditSettings : BaseEditSettings
    {
        public bool IsTextEditable { get; set; } = true;

        public IEnumerable ItemsSource { get; set; }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        /// <summary>Template of the editor while its text cannot be typed in.</summary>
        public ControlTemplate EditNonEditableTemplate { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        public override FrameworkElement CreateEditor(object source, DependencyProperty valueProperty)
        {
            var edit = new ComboBoxEdit
            {
                MinWidth = 80,
                IsTextEditable = IsTextEditable,
                ItemsSource = ItemsSource,
            };
            if (ItemTemplate != null)
            {
                edit.ItemTemplate = ItemTemplate;
            }
            else
            {
                edit.DisplayMember = DisplayMember;
            }
            edit.ValueMember = ValueMember;
            if (!IsTextEditable && EditNonEditableTemplate != null)
            {
                edit.Template = EditNonEditableTemplate;
            }
            edit.SetBinding(ComboBoxEdit.EditValueProperty, ValueBinding(source, valueProperty));
            return edit;
        }
    }

    /// <summary>A check box.</summary>
    public class CheckEditSettings : BaseEditSettings
    {
        public override FrameworkElement CreateEditor(object source, DependencyProperty valueProperty)
        {
            var box = new CheckBox { VerticalAlignment = VerticalAlignment.Center };
            box.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, ValueBinding(source, valueProperty));
            return box;
        }
    }

    /// <summary>
    /// A date picker. Mask is a .NET date format; with MaskUseAsDisplayFormat it also formats the
    /// date shown.
    /// </summary>
    public class DateEditSettings : BaseEditSettings
    {
        public string Mask { get; set; }

        public bool MaskUseAsDisplayFormat { get; set; }

        public override FrameworkElement CreateEditor(object source, DependencyProperty valueProperty)
        {
            var picker = new DatePicker { MinWidth = 100 };
            picker.SetBinding(DatePicker.SelectedDateProperty, ValueBinding(source, valueProperty));
            if (MaskUseAsDisplayFormat && !string.IsNullOrEmpty(Mask))
            {
                picker.ToolTip = Mask;
                picker.Loaded += (sender, args) => ApplyMask(picker);
                picker.SelectedDateChanged += (sender, args) => ApplyMask(picker);
            }
            return picker;
        }

        private void ApplyMask(DatePicker picker)
        {
            if (picker.Template?.FindName("PART_TextBox", picker) is TextBox textBox && picker.SelectedDate.HasValue)
            {
                textBox.Text = picker.SelectedDate.Value.ToString(Mask, System.Globalization.CultureInfo.CurrentCulture);
            }
        }
    }
}
