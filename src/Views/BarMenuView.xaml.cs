/*
 * Builds a DevExpress toolbar-and-menu surface at run time and collects status messages for
 * display. Callers first register a bar by name with AddBar. Buttons, editors and separators are
 * then placed into that bar, and every button or editor is also linked into a submenu of MainMenu
 * named after its category. Each item is registered with BarManager, while bars and submenus hold
 * links to it. Three name-keyed dictionaries remember bars, category submenus and items so that
 * later calls such as HideBarGroup and the BarItems and Bars lookups can find them. Adding to an
 * unregistered bar name silently skips the bar link, but the item still lands in its submenu.
 */
using DevExpress.Xpf.Bars;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace Views
{
    public sealed partial class BarMenuView : ObservableViewBase
    {
        #region Fields

        /// <summary>
        /// Keyed by category text; AddItemToSubmenu creates one entry per distinct category and
        /// links it into MainMenu exactly once.
        /// </summary>
        private readonly Dictionary<string, BarSubItem> _submenus = new Dictionary<string, BarSubItem>();
        /// <summary>
        /// Keyed by the caller's item name; a repeated name makes the final Add in AddButton or
        /// CreateBarEditItemComponent throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, BarItem> _barItems = new Dictionary<string, BarItem>();
        /// <summary>
        /// Keyed by the barName passed to AddBar; DockItemInBarInBarItemLinkHolder looks bars up
        /// here.
        /// </summary>
        private readonly Dictionary<string, DevExpress.Xpf.Bars.Bar> _bars = new Dictionary<string, DevExpress.Xpf.Bars.Bar>();

        private readonly ProxyList<ImportedFormula> _statusMessages;

        #endregion

        #region Constructors

        public BarMenuView()
        {
            // Assigned before the markup loads, and readonly, so StatusMessages never returns
            // null.
            _statusMessages = new ProxyList<ImportedFormula>();
            InitializeComponent();
        }

        #endregion

        #region Dependency Properties Static Fields

        public static readonly DependencyProperty ViewContentProperty =
            DependencyProperty.Register("ViewContent", typeof (UIElement), typeof (BarMenuView));

        /// <summary>
        /// Registered without metadata, so it defaults to false and has no change callback.
        /// </summary>
        public static readonly DependencyProperty IsShowMessagesToggledProperty =
            DependencyProperty.Register("IsShowMessagesToggled", typeof (bool), typeof (BarMenuView));

        /// <summary>
        /// Registered without metadata, so it defaults to the zero value of ViewState.
        /// </summary>
        public static readonly DependencyProperty ViewPanelStateTypeProperty =
                    DependencyProperty.Register("ViewPanelStateType", typeof(ViewState), typeof(BarMenuView));
        #endregion

        #region Public Methods

        /// <summary>
        /// An unknown name throws KeyNotFoundException from the indexer. The bar, each item linked
        /// in it, and the whole submenu of each item's CategoryName are hidden, which also hides
        /// that submenu's items from other bars. Buttons from AddButton never get CategoryName set,
        /// so they hide no submenu; editors from CreateBarEditItemComponent do.
        /// </summary>
        public void HideBarGroup(string nameOfBar)
        {
            DevExpress.Xpf.Bars.Bar bar = this._bars[nameOfBar];
            bar.Visible = false;
            foreach (var barItemLinkBase in bar.ItemLinks)
            {
                // Links with no item behind them have nothing to hide, so they are skipped.
                if (barItemLinkBase.Item == null) continue;
                barItemLinkBase.Item.IsVisible = false;
                var categoryName = barItemLinkBase.Item.CategoryName;
                if (categoryName != null && _submenus.TryGetValue(categoryName, out var submenu))
                    submenu.IsVisible = false;
            }
        }

        public void AddStatusMessage(PortfolioManager.Core.MessageType messageType, string errorMessage)
        {   
            // Message type and text are wrapped together so both stay available to whatever reads
            // StatusMessages.
            ImportedFormula message = new ImportedFormula(messageType, errorMessage);
            StatusMessages.Add(message);
        }
        public void AddExceptionMessage(Exception exception)
        {
            // ToString gives the exception type, message and stack trace, so the full detail is
            // logged as one Error entry.
            this.AddStatusMessage(PortfolioManager.Core.MessageType.Error, exception.ToString());
        }

        public void AddErrorMessage(ErrorResult iErrorMessage)
        {
            // Each ErrorType maps to one message path; any other value throws InvalidEnumException
            // instead of being dropped.
            switch (iErrorMessage.ErrorType)
            {
                case ErrorReportKind.ErrorMessage:
                    AddStatusMessage(PortfolioManager.Core.MessageType.Error, iErrorMessage.ErrorMessage);
                    break;
                case ErrorReportKind.Exception:
                    AddExceptionMessage(iErrorMessage.Exception);
                    break;
                default:
                    throw new InvalidEnumException(iErrorMessage.ErrorType, "Case not implemented.");
            }
        }

        /// <summary>
        /// Creates bar
        /// </summary>
        /// <param name="barName">Name of the bar.
        /// </param>
        /// <param name="title">Title of the bar.</param>
        public void AddBar(string barName, string title, int rowPosition)
        {
            // A repeated barName is ignored, keeping the first bar; the title and rowPosition of
            // the later call have no effect.
            if (!Bars.ContainsKey(barName))
            {
                // rowPosition becomes the bar's DockInfo.Row in CreateBar.
                DevExpress.Xpf.Bars.Bar newBar = CreateBar(title, rowPosition);
                _bars.Add(barName,newBar);
                // The dictionary entry only allows lookup by name; adding to BarManager.Bars is
                // what puts the bar on screen.
                this.BarManager.Bars.Add(newBar);
            }
        }

        /// <summary>
        /// Creates bar item separator
        /// </summary>
        /// <param name="nameOfBar">Name of bar where to add a separator.</param>
        public void AddSeparator(string nameOfBar)
        {
            // A separator is only linked into the named bar: it gets no submenu entry and no name
            // in BarItems, and an unknown bar name leaves it unused.
            BarItemLinkSeparator barItemLinkSeparator = new BarItemLinkSeparator();
            DockItemInBarInBarItemLinkHolder(nameOfBar, barItemLinkSeparator);
        }

        public void AddButton(string nameOfBar, string nameofBarItem, string displayName, string
            category, string glyphPath, IWeakEventListener caller, Action<BarButtonItem> customSetter = null)
        {   
            // glyphPath is appended to a fixed pack-URI folder of application resources, so it
            // must name a file relative to that folder.
            System.Windows.Media.ImageSourceConverter imageSource = new System.Windows.Media.ImageSourceConverter();

            BarButtonItem barButtonItem = new BarButtonItem()
            {
                Content = displayName,
                Glyph = (System.Windows.Media.ImageSource)imageSource.ConvertFromString("pack://application:,,,/Resources/Glyphs/Envira/" + glyphPath)
            };
            // Clicks reach the caller through the weak event manager rather than a direct Click
            // handler.
            WeakEventManagerBase<BarButtonClickListener, BarButtonItem>.AddListener(barButtonItem, caller);
            // customSetter runs before the item is registered or linked, so everything it sets is
            // already in place when the links are created.
            if (customSetter != null) customSetter.Invoke(barButtonItem);
            this.BarManager.Items.Add(barButtonItem);
            DockItemInBarInBarItemLinkHolder(nameOfBar, barButtonItem);
            // The category argument chooses the submenu here, but it is not copied to the button's
            // CategoryName.
            AddItemToSubmenu(category, barButtonItem);
            _barItems.Add(nameofBarItem,barButtonItem);
        }

        /// <summary>
        /// Offers the display entries that EnumDisplayCache gives for sourceType in a combo whose
        /// text cannot be typed. Entries show HumanReadableName, and because ValueMember is Value,
        /// the bound property receives the entry's Value, not the entry itself.
        /// </summary>
        public void AddComboBoxEdit<T>(string nameOfBar, string nameofBarItem, string displayName,
            string category, Type sourceType, T dataContext,
            Expression<Func<T, Object>> propertyExpression, Action<BarEditItem> customSetter = null)
        {
            IReadOnlyList<SelectOption> sourceProperty = EnumDisplayCache.GetDisplays(sourceType);

            ComboBoxEditSettings comboBoxEditSettings = new ComboBoxEditSettings()
            {
                IsTextEditable = false,
                ItemsSource = sourceProperty,
                DisplayMember = "HumanReadableName",
                ValueMember = "Value",
                EditNonEditableTemplate =
                    (System.Windows.Controls.ControlTemplate) this.Resources["EnumTextEditTemplate"],
                ItemTemplate = (System.Windows.DataTemplate) this.Resources["EnumItemTemplate"]
            };
            CreateBarEditItemComponent(nameOfBar, nameofBarItem, displayName, category, dataContext, propertyExpression,
                comboBoxEditSettings, customSetter);
        }

        /// <summary>
        /// Overload for any item sequence: the display member is the property named by
        /// displayMemberExpression. With no ValueMember set, the selected item object itself
        /// becomes EditValue, which is why valuePropertyExpression must return ItemsT.
        /// </summary>
        public void AddComboBoxEdit<ItemsT, BindingObjectT>(string nameOfBar, string nameofBarItem,
            string displayName, string category, IEnumerable<ItemsT> sourceProperty,
            Expression<Func<ItemsT, object>> displayMemberExpression, BindingObjectT dataContext,
            Expression<Func<BindingObjectT, ItemsT>> valuePropertyExpression, Action<BarEditItem> customSetter = null)
        {
            ComboBoxEditSettings comboBoxEditSettings = new ComboBoxEditSettings()
            {
                ItemsSource = sourceProperty,
                DisplayMember = ReflectionExtensions.GetPropertyName(displayMemberExpression),
            };

            CreateBarEditItemComponent(nameOfBar, nameofBarItem, displayName, category, dataContext, valuePropertyExpression,
                comboBoxEditSettings, customSetter);
        }

        /// <summary>
        /// A check box editor bound to the property picked by propertyExpression.
        /// </summary>
        public void AddCheckEdit<T>(string nameOfBar, string nameofBarItem, string displayName,
            string category, T dataContext,
            Expression<Func<T, Object>> propertyExpression, Action<BarEditItem> customSetter = null)
        {
            CheckEditSettings checkEditSettings = new CheckEditSettings();

            CreateBarEditItemComponent(nameOfBar, nameofBarItem, displayName, category, dataContext, propertyExpression,
                checkEditSettings, customSetter);
        }

        public void AddDateEdit<T>(string nameOfBar, string nameofBarItem, string displayName, string category, string mask,
            T dataContext, Expression<Func<T, Object>> propertyExpression, Action<BarEditItem> customSetter = null)
        {
            // Setting MaskUseAsDisplayFormat makes the same mask shape both input and the shown
            // text.
            DateEditSettings dateEditSettings = new DateEditSettings()
            {
                Mask = mask,
                MaskUseAsDisplayFormat = true
            };
            CreateBarEditItemComponent(nameOfBar, nameofBarItem, displayName, category, dataContext, propertyExpression,
                dateEditSettings, customSetter);
        }

        /// <summary>
        /// Shared path for every editor overload: build the item, bind, run customSetter, register
        /// with BarManager, link into the bar and submenu, and record the name last.
        /// </summary>
        private void CreateBarEditItemComponent<BindingObjectT, BindingObjectPropertyT>(string nameOfBar, string
            nameofBarItem, string displayName, string category,
            BindingObjectT dataContext, Expression<Func<BindingObjectT, BindingObjectPropertyT>> propertyExpression,
            BaseEditSettings editSetting,
            Action<BarEditItem> customSetter = null)
        {
            BarEditItem barEditItem = new BarEditItem()
            {
                CategoryName = category,
                Content = displayName,
                DataContext = dataContext,
                EditSettings = editSetting
            };
            // The binding path is the property name that ReflectionExtensions.GetPropertyName
            // takes from the expression.
            var path = ReflectionExtensions.GetPropertyName(propertyExpression);
            barEditItem.SetBinding(BarEditItem.EditValueProperty, path);
            if (customSetter != null) customSetter.Invoke(barEditItem);
            this.BarManager.Items.Add(barEditItem);
            DockItemInBarInBarItemLinkHolder(nameOfBar, barEditItem);
            AddItemToSubmenu(category, barEditItem);
            _barItems.Add(nameofBarItem,barEditItem);
        }

        private void AddItemToSubmenu(string submenu, BarItem barItem)
        {
            // A null category makes TryGetValue throw ArgumentNullException.
            if (!_submenus.TryGetValue(submenu, out var barSubMenu))
            {
                // First use of a category creates its submenu, captioned with the category text.
                // For example, items added under "View", "Edit" and then "View" give two submenus,
                // with two links in "View".
                barSubMenu = new BarSubItem() {Content = submenu};
                this.BarManager.Items.Add(barSubMenu);
                this.MainMenu.ItemLinks.Add(barSubMenu.CreateLink());
                _submenus.Add(submenu, barSubMenu);
            }
            // Each call adds a new link, so an item added twice would appear twice in its submenu.
            barSubMenu.ItemLinks.Add(barItem.CreateLink());
        }

        private DevExpress.Xpf.Bars.Bar CreateBar(string title, int orderPosition)
        {
            DevExpress.Xpf.Bars.Bar bar = new DevExpress.Xpf.Bars.Bar
            {
                Caption = title,
                UseWholeRow = DevExpress.Utils.DefaultBoolean.False,
                DockInfo = new BarDockInfo()
                {
                    ContainerType = BarContainerType.Top,
                    Row = orderPosition,
                }
            };
            return bar;
        }

        private void DockItemInBarInBarItemLinkHolder(string nameOfBar, BarItem barItem)
        {
            // Each call creates a fresh link, so the bar and the submenu hold separate links to
            // the same item.
            BarItemLink barItemLink = barItem.CreateLink();
            DockItemInBarInBarItemLinkHolder(nameOfBar, barItemLink);
        }

        private void DockItemInBarInBarItemLinkHolder(string nameOfBar, BarItemLinkBase barItemLink)
        {
            // An unknown bar name is ignored without error, so the link is never shown.
            if (_bars.TryGetValue(nameOfBar, out var bar))
            {
                bar.ItemLinks.Add(barItemLink);
            }
        }

        #endregion

        #region Read-Only Dependency Properties

        /// <summary>
        /// Returns the live dictionary as read-only, so callers cannot add or remove entries but do
        /// see later additions.
        /// </summary>
        public IReadOnlyDictionary<string, BarItem> BarItems
        {
            get
            {
                return this._barItems;
            }
        }

        public IReadOnlyDictionary<string, DevExpress.Xpf.Bars.Bar> Bars
        {
            get
            {
                return this._bars;
            }
        }

        public UIElement ViewContent
        {
            get { return (UIElement) GetValue(ViewContentProperty); }
            set { SetValue(ViewContentProperty, value); }
        }

        public bool IsShowMessagesToggled
        {
            get { return (bool) GetValue(IsShowMessagesToggledProperty); }
            set { SetValue(IsShowMessagesToggledProperty, value); }
        }

        public ViewState ViewPanelStateType
        {
            get { return (ViewState)GetValue(ViewPanelStateTypeProperty); }
            set { SetValue(ViewPanelStateTypeProperty, value); }
        }

        /// <summary>
        /// Callers add through AddStatusMessage and its variants; the property itself gives no
        /// setter.
        /// </summary>
        public ProxyList<ImportedFormula> StatusMessages
        {
            get { return this._statusMessages; }
        }

        #endregion
    }
}
