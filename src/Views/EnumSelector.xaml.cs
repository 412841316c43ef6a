/*
 * A WPF control that exposes a chosen enum value two ways: as the boxed enum (SelectedItem) and as
 * its integer (SelectedValue). The enum is given directly as EnumType or by name as EnumTypeName.
 * The constructor registers handlers with links so each change feeds the next: a name resolves to
 * a type, a type refreshes EnumMembers, and the item and the value update each other. Each
 * dependency property takes its name from ResourceStrings and uses
 * ObservableViewBase.OnTradeChanged as its change callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Views
{
    public partial class EnumSelector : ObservableViewBase
    {
        /// <summary>
        /// Created with RaisePropertyChanged as its callback and holds every subscription made in
        /// the constructor.
        /// </summary>
        private readonly PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks links;
        private IReadOnlyList<SelectOption> enumMembers;

        /// <summary>
        /// SelectedItem and SelectedValue bind two-way by default, so values set by the handlers
        /// below flow back to the bound source.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            ResourceStrings.Lookup(-467586496),
            typeof(object),
            typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ObservableViewBase.OnTradeChanged));

        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            ResourceStrings.Lookup(-467586473),
            typeof(int),
            typeof(EnumSelector),
            new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ObservableViewBase.OnTradeChanged));

        public static readonly DependencyProperty EnumTypeProperty = DependencyProperty.Register(
            ResourceStrings.Lookup(-467586335),
            typeof(Type),
            typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, ObservableViewBase.OnTradeChanged));

        public static readonly DependencyProperty EnumTypeNameProperty = DependencyProperty.Register(
            ResourceStrings.Lookup(-467586437),
            typeof(string),
            typeof(EnumSelector),
            new FrameworkPropertyMetadata(null, ObservableViewBase.OnTradeChanged));

        public EnumSelector()
        {
            InitializeComponent();
            links = new PortfolioManager.Util.PropertyChangedLinker.PropertyChangedLinks(RaisePropertyChanged);
            links.SubscribeLazy<EnumSelector, object>(this, s => s.SelectedItem, OnSelectedItemChanged);
            links.SubscribeLazy<EnumSelector, int>(this, s => s.SelectedValue, OnSelectedValueChanged);
            links.SubscribeLazy<EnumSelector, Type>(this, s => s.EnumType, UpdateEnumMembers);
            // A second link on EnumType, given the SelectedValue expression instead of a handler.
            links.SubscribeLazy<EnumSelector, Type, int>(this, s => s.EnumType, () => SelectedValue);
            links.SubscribeLazy<EnumSelector, string>(this, s => s.EnumTypeName, OnEnumTypeNameChanged);
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedValue
        {
            get { return (int)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public Type EnumType
        {
            get { return (Type)GetValue(EnumTypeProperty); }
            set { SetValue(EnumTypeProperty, value); }
        }

        public string EnumTypeName
        {
            get { return (string)GetValue(EnumTypeNameProperty); }
            set { SetValue(EnumTypeNameProperty, value); }
        }

        public IReadOnlyList<SelectOption> EnumMembers
        {
            get { return enumMembers; }
            // Private, so the list only changes through UpdateEnumMembers; the name from
            // GetEnumMembersName and the current list go to SetProperty along with the new one.
            private set
            {
                SetProperty<IReadOnlyList<SelectOption>, PropertyValueGetter<IReadOnlyList<SelectOption>>>(
                    ref enumMembers,
                    value,
                    GetEnumMembersName,
                    new PropertyValueGetter<IReadOnlyList<SelectOption>>(EnumMembers));
            }
        }

        private void OnSelectedItemChanged()
        {
            // A null item maps to 0. Otherwise the unboxing cast needs a boxed int or an enum
            // whose underlying type is int, e.g. a member with value 2 gives SelectedValue 2.
            SelectedValue = SelectedItem != null ? (int)SelectedItem : 0;
        }

        private void OnSelectedValueChanged()
        {
            // Without EnumType the number cannot be turned back into a member, so SelectedItem
            // keeps its old value. Enum.ToObject also accepts numbers with no named member, e.g. 7
            // gives an unnamed enum value 7.
            if (EnumType != null)
            {
                SelectedItem = Enum.ToObject(EnumType, SelectedValue);
            }
        }

        private void UpdateEnumMembers()
        {
            // A null EnumType leaves the previous list in place.
            if (EnumType != null)
            {
                EnumMembers = EnumDisplayCache.GetDisplays(EnumType);
            }
        }

        private void OnEnumTypeNameChanged()
        {
            if (!string.IsNullOrWhiteSpace(EnumTypeName))
            {
                // Blank names are ignored. Type.GetType returns null for a name it cannot resolve,
                // which sets EnumType to null and leaves EnumMembers unchanged.
                EnumType = Type.GetType(EnumTypeName);
            }
        }

        private string GetEnumMembersName()
        {
            return Get(() => EnumMembers);
        }
    }
}
