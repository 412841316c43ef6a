// Stand-in for the editors of DevExpress.Xpf.Editors: TextEdit (a TextBox), ButtonEdit (a TextBox
// with buttons beside it), ComboBoxEdit (a ComboBox with EditValue and ProcessNewValue) and the
// events they raise.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace DevExpress.Xpf.Editors
{
    public delegate void ProcessNewValueEventHandler(DependencyObject sender, ProcessNewValueEventArgs e);

    /// <summary>
    /// Raised when the user commits text that matches no item. A handler that makes the value
    /// (adds the item) sets Handled, and the editor then selects the item with that text.
    /// </summary>
    public class ProcessNewValueEventArgs : RoutedEventArgs
    {
        public ProcessNewValueEventArgs(string displayText)
        {
            DisplayText = displayText;
        }

        public string DisplayText { get; }
    }

    /// <summary>A text editor: WPF's TextBox, with EditValue kept equal to Text.</summary>
    public class TextEdit : TextBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(TextEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        private bool _syncing;

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_syncing)
            {
                return;
            }
            _syncing = true;
            try
            {
                EditValue = Text;
            }
            finally
            {
                _syncing = false;
            }
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEdit)d;
            if (edit._syncing)
            {
                return;
            }
            edit._syncing = true;
            try
            {
                edit.Text = Convert.ToString(e.NewValue, System.Globalization.CultureInfo.CurrentCulture);
            }
            finally
            {
                edit._syncing = false;
            }
        }
    }

    /// <summary>
    /// A button shown at the side of a ButtonEdit. As a command it raises Click, so the editor's
    /// template can bind a WPF Button to it.
    /// </summary>
    public class ButtonInfo : FrameworkContentElement, ICommand
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register(nameof(Content), typeof(object), typeof(ButtonInfo), new PropertyMetadata("…"));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public event RoutedEventHandler Click;

        event EventHandler ICommand.CanExecuteChanged
        {
            add { }
            remove { }
        }

        bool ICommand.CanExecute(object parameter) => IsEnabled;

        void ICommand.Execute(object parameter) => RaiseClick();

        /// <summary>Raises Click as a press of the button does.</summary>
        public void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs(ButtonBase_ClickEvent, this));
        }

        private static readonly RoutedEvent ButtonBase_ClickEvent = System.Windows.Controls.Primitives.ButtonBase.ClickEvent;
    }

    /// <summary>
    /// A text editor with a default button ("…") and any further Buttons at its right. The default
    /// button raises DefaultButtonClick.
    /// </summary>
    [ContentProperty(nameof(Buttons))]
    public class ButtonEdit : TextEdit
    {
        public static readonly DependencyProperty AllowDefaultButtonProperty =
            DependencyProperty.Register(nameof(AllowDefaultButton), typeof(bool), typeof(ButtonEdit), new PropertyMetadata(true));

        static ButtonEdit()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonEdit), new FrameworkPropertyMetadata(typeof(ButtonEdit)));
        }

        public ButtonEdit()
        {
            Buttons = new ObservableCollection<ButtonInfo>();
            Buttons.CollectionChanged += OnButtonsChanged;
        }

        public ObservableCollection<ButtonInfo> Buttons { get; }

        public bool AllowDefaultButton
        {
            get => (bool)GetValue(AllowDefaultButtonProperty);
            set => SetValue(AllowDefaultButtonProperty, value);
        }

        public event RoutedEventHandler DefaultButtonClick;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_DefaultButton") is Button button)
            {
                button.Click -= OnDefaultButtonClick;
                button.Click += OnDefaultButtonClick;
            }
        }

        /// <summary>Raises DefaultButtonClick as a press of the default button does.</summary>
        public void RaiseDefaultButtonClick()
        {
            DefaultButtonClick?.Invoke(this, new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, this));
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                var children = new System.Collections.Generic.List<object>();
                var baseChildren = base.LogicalChildren;
                while (baseChildren != null && baseChildren.MoveNext())
                {
                    children.Add(baseChildren.Current);
                }
                children.AddRange(Buttons);
                return children.GetEnumerator();
            }
        }

        private void OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            RaiseDefaultButtonClick();
        }

        private void OnButtonsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (object old in e.OldItems)
                {
                    RemoveLogicalChild(old);
                }
            }
            if (e.NewItems != null)
            {
                foreach (object added in e.NewItems)
                {
                    AddLogicalChild(added);
                }
            }
        }
    }

    /// <summary>
    /// A combo box whose value is EditValue (the selected item, or its ValueMember when one is
    /// set). With IsTextEditable the user may type; typed text that matches no item raises
    /// ProcessNewValue when the editor loses focus or Enter is pressed.
    /// </summary>
    public class ComboBoxEdit : ComboBox
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(ComboBoxEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged));

        public static readonly DependencyProperty IsTextEditableProperty =
            DependencyProperty.Register(nameof(IsTextEditable), typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(true, OnIsTextEditableChanged));

        public static readonly DependencyProperty AutoCompleteProperty =
            DependencyProperty.Register(nameof(AutoComplete), typeof(bool), typeof(ComboBoxEdit), new PropertyMetadata(false, OnAutoCompleteChanged));

        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(null, OnDisplayMemberChanged));

        public static readonly DependencyProperty ValueMemberProperty =
            DependencyProperty.Register(nameof(ValueMember), typeof(string), typeof(ComboBoxEdit), new PropertyMetadata(null, OnValueMemberChanged));

        private bool _syncing;
        private string _declinedText;

        public ComboBoxEdit()
        {
            IsEditable = true;
            IsTextSearchEnabled = false;
            AddHandler(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent, new TextChangedEventHandler(OnEditTextChanged));
        }

        public object EditValue
        {
            get => GetValue(EditValueProperty);
            set => SetValue(EditValueProperty, value);
        }

        public bool IsTextEditable
        {
            get => (bool)GetValue(IsTextEditableProperty);
            set => SetValue(IsTextEditableProperty, value);
        }

        public bool AutoComplete
        {
            get => (bool)GetValue(AutoCompleteProperty);
            set => SetValue(AutoCompleteProperty, value);
        }

        public string DisplayMember
        {
            get => (string)GetValue(DisplayMemberProperty);
            set => SetValue(DisplayMemberProperty, value);
        }

        public string ValueMember
        {
            get => (string)GetValue(ValueMemberProperty);
            set => SetValue(ValueMemberProperty, value);
        }

        public event ProcessNewValueEventHandler ProcessNewValue;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_syncing)
            {
                return;
            }
            _syncing = true;
            try
            {
                EditValue = string.IsNullOrEmpty(ValueMember) ? SelectedItem : SelectedValue;
            }
            finally
            {
                _syncing = false;
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (!IsKeyboardFocusWithin)
            {
                CommitText();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitText();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Typed text that names no item goes to ProcessNewValue. If a handler marks it handled,
        /// the item with that text (which the handler may just have added) is selected.
        /// </summary>
        protected virtual void CommitText()
        {
            if (!IsTextEditable)
            {
                return;
            }
            string text = Text;
            if (string.IsNullOrEmpty(text) || FindItemByText(text) != null)
            {
                return;
            }
            // Text a handler has already turned down (Enter, then leaving the editor) is offered
            // only once.
            if (text == _declinedText)
            {
                return;
            }
            var args = new ProcessNewValueEventArgs(text);
            ProcessNewValue?.Invoke(this, args);
            _declinedText = args.Handled ? null : text;
            if (args.Handled)
            {
                Items.Refresh();
                object item = FindItemByText(text);
                if (item != null)
                {
                    SelectedItem = item;
                }
            }
        }

        private void OnEditTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Text != _declinedText)
            {
                _declinedText = null;
            }
        }

        private object FindItemByText(string text)
        {
            foreach (object item in Items)
            {
                if (string.Equals(GetDisplayText(item), text, StringComparison.CurrentCultureIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        private string GetDisplayText(object item)
        {
            if (item == null)
            {
                return string.Empty;
            }
            string member = DisplayMember ?? DisplayMemberPath;
            if (!string.IsNullOrEmpty(member))
            {
                var property = item.GetType().GetProperty(member);
                if (property != null)
                {
                    return Convert.ToString(property.GetValue(item));
                }
            }
            return item.ToString();
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (ComboBoxEdit)d;
            if (edit._syncing)
            {
                return;
            }
            edit._syncing = true;
            try
            {
                if (string.IsNullOrEmpty(edit.ValueMember))
                {
                    edit.SelectedItem = e.NewValue;
                }
                else
                {
                    edit.SelectedValue = e.NewValue;
                }
            }
            finally
            {
                edit._syncing = false;
            }
        }

        private static void OnIsTextEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxEdit)d).IsEditable = (bool)e.NewValue;
        }

        private static void OnAutoCompleteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxEdit)d).IsTextSearchEnabled = (bool)e.NewValue;
        }

        private static void OnDisplayMemberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxEdit)d).DisplayMemberPath = (string)e.NewValue;
        }

        private static void OnValueMemberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ComboBoxEdit)d).SelectedValuePath = (string)e.NewValue;
        }
    }
}
