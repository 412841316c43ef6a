// Stand-in for DevExpress.Xpf.Controls.Wizard, WizardPage and CompletionWizardPage: a selector
// showing one page at a time with Back, Next, Finish and Cancel buttons. Each button first raises
// its event (a handler may cancel it); Next then moves to the page's NextPage or to the following
// page, Back returns to the page shown before.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Controls
{
    /// <summary>One page of a Wizard.</summary>
    public class WizardPage : ContentControl
    {
        public static readonly DependencyProperty NextPageProperty =
            DependencyProperty.Register(nameof(NextPage), typeof(WizardPage), typeof(WizardPage));

        public static readonly DependencyProperty AllowBackProperty =
            DependencyProperty.Register(nameof(AllowBack), typeof(bool), typeof(WizardPage), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowNextProperty =
            DependencyProperty.Register(nameof(AllowNext), typeof(bool), typeof(WizardPage), new PropertyMetadata(true));

        public static readonly DependencyProperty AllowFinishProperty =
            DependencyProperty.Register(nameof(AllowFinish), typeof(bool), typeof(WizardPage), new PropertyMetadata(true));

        /// <summary>The page Next goes to from here; null means the page that follows in the wizard.</summary>
        public WizardPage NextPage
        {
            get => (WizardPage)GetValue(NextPageProperty);
            set => SetValue(NextPageProperty, value);
        }

        public bool AllowBack
        {
            get => (bool)GetValue(AllowBackProperty);
            set => SetValue(AllowBackProperty, value);
        }

        public bool AllowNext
        {
            get => (bool)GetValue(AllowNextProperty);
            set => SetValue(AllowNextProperty, value);
        }

        public bool AllowFinish
        {
            get => (bool)GetValue(AllowFinishProperty);
            set => SetValue(AllowFinishProperty, value);
        }
    }

    /// <summary>The closing page of a Wizard: it offers Finish and no Next.</summary>
    public class CompletionWizardPage : WizardPage
    {
    }

    public class Wizard : Selector
    {
        private readonly Stack<object> _history = new Stack<object>();
        private Button _backButton;
        private Button _nextButton;
        private Button _finishButton;
        private Button _cancelButton;
        private bool _navigating;

        static Wizard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
        }

        public event CancelEventHandler Next;

        public event CancelEventHandler Back;

        public event CancelEventHandler Cancel;

        public event CancelEventHandler Finish;

        public WizardPage CurrentPage => SelectedItem as WizardPage;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _backButton = Hook(_backButton, "PART_BackButton", OnBackClick);
            _nextButton = Hook(_nextButton, "PART_NextButton", OnNextClick);
            _finishButton = Hook(_finishButton, "PART_FinishButton", OnFinishClick);
            _cancelButton = Hook(_cancelButton, "PART_CancelButton", OnCancelClick);
            UpdateButtons();
        }

        /// <summary>Raises Next; unless cancelled, shows the next page.</summary>
        public bool GoNext()
        {
            if (!Raise(Next))
            {
                return false;
            }
            object target = CurrentPage?.NextPage;
            if (target == null || !Items.Contains(target))
            {
                int index = SelectedIndex + 1;
                if (index >= Items.Count)
                {
                    return false;
                }
                target = Items[index];
            }
            if (SelectedItem != null)
            {
                _history.Push(SelectedItem);
            }
            Show(target);
            return true;
        }

        /// <summary>Raises Back; unless cancelled, shows the page shown before this one.</summary>
        public bool GoBack()
        {
            if (!Raise(Back))
            {
                return false;
            }
            object target = null;
            while (_history.Count > 0 && target == null)
            {
                object candidate = _history.Pop();
                if (Items.Contains(candidate))
                {
                    target = candidate;
                }
            }
            if (target == null)
            {
                int index = SelectedIndex - 1;
                if (index < 0)
                {
                    return false;
                }
                target = Items[index];
            }
            Show(target);
            return true;
        }

        /// <summary>Raises Finish; returns false when a handler cancelled it.</summary>
        public bool DoFinish()
        {
            return Raise(Finish);
        }

        /// <summary>Raises Cancel; returns false when a handler cancelled it.</summary>
        public bool DoCancel()
        {
            return Raise(Cancel);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (SelectedIndex < 0 && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
            UpdateButtons();
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!_navigating)
            {
                // A page chosen from code starts a new path.
                _history.Clear();
            }
            UpdateButtons();
        }

        private void Show(object page)
        {
            _navigating = true;
            try
            {
                SelectedItem = page;
            }
            finally
            {
                _navigating = false;
            }
        }

        private bool Raise(CancelEventHandler handler)
        {
            var args = new CancelEventArgs();
            handler?.Invoke(this, args);
            return !args.Cancel;
        }

        private void OnBackClick(object sender, RoutedEventArgs e) => GoBack();

        private void OnNextClick(object sender, RoutedEventArgs e) => GoNext();

        private void OnFinishClick(object sender, RoutedEventArgs e) => DoFinish();

        private void OnCancelClick(object sender, RoutedEventArgs e) => DoCancel();

        private Button Hook(Button old, string partName, RoutedEventHandler handler)
        {
            if (old != null)
            {
                old.Click -= handler;
            }
            var button = GetTemplateChild(partName) as Button;
            if (button != null)
            {
                button.Click += handler;
            }
            return button;
        }

        private void UpdateButtons()
        {
            WizardPage page = CurrentPage;
            bool isLast = SelectedIndex >= Items.Count - 1;
            bool isCompletion = page is CompletionWizardPage;
            if (_backButton != null)
            {
                _backButton.IsEnabled = SelectedIndex > 0 && (page?.AllowBack ?? true);
            }
            if (_nextButton != null)
            {
                _nextButton.Visibility = isLast || isCompletion ? Visibility.Collapsed : Visibility.Visible;
                _nextButton.IsEnabled = page?.AllowNext ?? true;
            }
            if (_finishButton != null)
            {
                _finishButton.Visibility = isLast || isCompletion ? Visibility.Visible : Visibility.Collapsed;
                _finishButton.IsEnabled = page?.AllowFinish ?? true;
            }
        }
    }
}
