/*
 * Builds a WPF summary panel for business objects from declarative descriptors. Subclasses
 * register one BindingDescriptor per target type, and RefreshForItem looks up the descriptor for
 * an object's runtime type and appends an expandable row for it. Each row is parsed from a XAML
 * template, and each descriptor item becomes label and value controls bound by property path to
 * the object or to nested values. Collection and group items become nested expanders whose content
 * grid is filled only on first expansion. Group items recurse through the same dispatch, so groups
 * can nest. All rows live in one observable list that the scroll viewer shows and that each load
 * clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using PortfolioManager.Threading;
using PortfolioManager.UI.ViewPanel.Summary;
using PortfolioManager.Util;
using PortfolioManager.Util.Binding;
using Views;
using static System.String;

/// <summary>
/// Subclasses must call RegisterItem for a business-object type before RefreshForItem can show
/// objects of that type; objects of unregistered types are ignored.
/// </summary>
public abstract class SummaryView : AsyncViewModelBase<IEnumerable<object>>
{
    /// <summary>
    /// Keyed by the exact runtime type a descriptor targets; RefreshForItem does no base-class or
    /// interface lookup, so an object of a derived type needs its own registration.
    /// </summary>
    private readonly Dictionary<Type, BindingDescriptor> _viewConfigurations;
    /// <summary>
    /// The live list of row roots shown by the scroll viewer; adding or removing an element here
    /// updates the view without rebuilding it.
    /// </summary>
    private readonly ObservableRangeCollection<FrameworkElement> _summaryContent;

    protected SummaryView(DocumentPanelManager panelManager, BackgroundTaskQueue taskQueue) : base(panelManager, taskQueue)
    {
        _summaryContent = new ObservableRangeCollection<FrameworkElement>();
        _viewConfigurations = new Dictionary<Type, BindingDescriptor>();

        // The ItemsControl inside the scroll viewer uses _summaryContent as its ItemsSource, so
        // the list must exist before this line; the viewer is assigned as ViewContent of the
        // object CreateJob returns.
        CreateJob().ViewContent = createScrollViewer(_summaryContent);
    }

    private static ScrollViewer createScrollViewer(IList elements)
    {
        ParserContext parserContext = new ParserContext();
        string xaml = @"
<ScrollViewer
    xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    VerticalScrollBarVisibility='Auto'
    HorizontalScrollBarVisibility='Auto'>

    <ItemsControl x:Name='SummaryItems'/>
</ScrollViewer>
";
        // The default namespace is registered in the parser context as well as declared in the
        // markup. XamlReader.Load builds the tree with a namescope, which lets FindName resolve
        // SummaryItems on the returned root.
        parserContext.XmlnsDictionary.Add(String.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
        // The markup is read from a UTF-8 byte stream, which is disposed once loading finishes.
        MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xaml));
        ScrollViewer scrollViewer;
        using (memoryStream)
            scrollViewer = (ScrollViewer) XamlReader.Load(memoryStream, parserContext);
        ((ItemsControl) scrollViewer.FindName("SummaryItems")).ItemsSource = elements;

        return scrollViewer;
    }
    /// <summary>
    /// Throws ArgumentException if a descriptor with the same TargetType was already registered,
    /// because Dictionary.Add rejects duplicate keys.
    /// </summary>
    protected void RegisterItem(BindingDescriptor viewConfiguration)
    {
        _viewConfigurations.Add(viewConfiguration.TargetType, viewConfiguration);
    }

    /// <summary>
    /// Shared look for label text: bold, a wider right margin to separate it from the value cell,
    /// and the element's Description as tooltip; callers fill in Text or Inlines.
    /// </summary>
    private static TextBlock getLabelControl(IDescribable labelElement)
    {
        TextBlock labelControl = new TextBlock
        {
            FontWeight = FontWeights.Bold,
            Margin = new Thickness(1, 1, 3, 1),
            VerticalAlignment = VerticalAlignment.Center,
            ToolTip = labelElement.Description
        };

        return labelControl;
    }

    /// <summary>
    /// Same styling as getLabelControl, for labels whose content is HTML rather than plain text.
    /// </summary>
    private static HtmlTextBlock getHtmlLabelControl(IDescribable labelElement)
    {
        HtmlTextBlock labelControl = new HtmlTextBlock
        {
            FontWeight = FontWeights.Bold,
            Margin = new Thickness(1, 1, 3, 1),
            VerticalAlignment = VerticalAlignment.Center,
            ToolTip = labelElement.Description
        };

        return labelControl;
    }

    /// <summary>
    /// Turns a label descriptor into a control bound to data, choosing the branch by runtime type.
    /// Generic descriptors match on their generic type definition, so any type arguments are
    /// accepted. TextLabel and HtmlLabel must match exactly, so a subclass of either falls through
    /// to the exception. Property-bound branches bind one-way, so the control follows data but
    /// never writes back.
    /// </summary>
    private static FrameworkElement createCustomElementRow(object data, IDescribable viewElement)
    {
        Type type = viewElement.GetType();

        if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(ClickableTextPropertyBindingLabel<,,>)))
        {
            TextBlock labelControl = getLabelControl(viewElement);

            IClickablePropertyBindingLabel viewElementTyped = (IClickablePropertyBindingLabel) viewElement;


            // Clickable bound label: the link text comes from a one-way binding on a Run, and the
            // command parameter is bound separately from another path on the same data, so the
            // text shown and the value passed to the command can differ.
            Run run = new Run();
            BindingHelper.BindProperty(run, Run.TextProperty, data, viewElementTyped.PropertyPath, binding =>
            {
                // A null, empty or whitespace-only format is ignored, leaving the binding's
                // default conversion; for example a StringFormat of " " has no effect.
                if (!IsNullOrWhiteSpace(viewElementTyped.StringFormat))
                    binding.StringFormat = viewElementTyped.StringFormat;
                binding.Mode = BindingMode.OneWay;
            });

            Hyperlink labelLink = new Hyperlink(run) { Command = viewElementTyped.LabelClickCommand };
            BindingHelper.BindProperty(labelLink, Hyperlink.CommandParameterProperty, data, viewElementTyped.LabelClickCommandParameterPropertyPath, null);

            // getLabelControl sets no text, so after clearing Inlines the hyperlink is the only
            // content.
            labelControl.Inlines.Clear();
            labelControl.Inlines.Add(labelLink);

            return labelControl;
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(ClickableTextLabel<,>)))
        {
            TextBlock labelControl = getLabelControl(viewElement);

            IClickableTextLabel viewElementTyped = (IClickableTextLabel) viewElement;

            // The link text is copied once from the descriptor; only the command parameter is
            // bound to data.
            Hyperlink labelLink = new Hyperlink(new Run(viewElementTyped.Text)) { Command = viewElementTyped.LabelClickCommand };
            BindingHelper.BindProperty(labelLink, Hyperlink.CommandParameterProperty, data, viewElementTyped.LabelClickCommandParameterPropertyPath, null);

            labelControl.Inlines.Clear();
            labelControl.Inlines.Add(labelLink);

            return labelControl;
        }
        else if (type == typeof(TextLabel))
        {
            TextBlock labelControl = getLabelControl(viewElement);
            ITextLabel viewElementTyped = (ITextLabel) viewElement;
            labelControl.Text = viewElementTyped.Text;

            return labelControl;
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(TextPropertyBindingLabel<,>)))
        {
            TextBlock labelControl = getLabelControl(viewElement);

            IPropertyBinding viewElementTyped = (IPropertyBinding) viewElement;
            BindingHelper.BindProperty(labelControl, TextBlock.TextProperty, data, viewElementTyped.PropertyPath, binding =>
            {
                if (!IsNullOrWhiteSpace(viewElementTyped.StringFormat))
                    binding.StringFormat = viewElementTyped.StringFormat;
                binding.Mode = BindingMode.OneWay;
            });

            return labelControl;
        }
        else if (type == typeof(HtmlLabel))
        {
            // The HTML is copied once into the control, with no binding to data.
            HtmlTextBlock labelControl = getHtmlLabelControl(viewElement);

            IHtmlContent viewElementTyped =
                (IHtmlContent)viewElement;
            labelControl.Html = viewElementTyped.Html;

            return labelControl;
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(HtmlPropertyBindingLabel<,>)))
        {
            HtmlTextBlock labelControl = getHtmlLabelControl(viewElement);

            IPropertyPathSource viewElementTyped =
                (IPropertyPathSource)viewElement;
            // The HTML itself is bound one-way, and no StringFormat is applied on this path.
            BindingHelper.BindProperty(labelControl, HtmlTextBlock.HtmlProperty, data, viewElementTyped.PropertyPath, binding => binding.Mode = BindingMode.OneWay);

            return labelControl;
        }
        else
        {
            // Any other descriptor type is a configuration error; the message names the declaring
            // type of this method and the unsupported type.
            throw new Exception(Format(PortfolioManager.Resources.SummaryViewResources.errMsg_ViewConfigurationNotSupported, MethodBase.GetCurrentMethod().DeclaringType.Name, type));
        }
    }

    /// <summary>
    /// Value-side counterpart of the label dispatch. Each branch picks a display control and binds
    /// its value property one-way to the path that GetText() returns on the descriptor. The
    /// overload is chosen by the argument's static type, so descriptors typed as IDescribedValue
    /// land here and those typed as IDescribable land in the label overload.
    /// </summary>
    private static FrameworkElement createCustomElementRow(object data, IDescribedValue viewElement)
    {
        Type type = viewElement.GetType();
        FrameworkElement valueControl;

        if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(MoneyValue<>)))
        {
            // Only the money and standard branches pass Description as a tooltip; the percent,
            // enum and currency controls get none.
            valueControl = createValueControl(viewElement.Description);
            BindingHelper.BindProperty(valueControl, MoneyDisplay.MoneyProperty, data, viewElement.GetText(), binding => binding.Mode = BindingMode.OneWay);

        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(PercentValue<,>)))
        {
            valueControl = createPercentageValueControl();
            BindingHelper.BindProperty(valueControl, PercentageTextBlock.PercentValueProperty, data, viewElement.GetText(), binding => binding.Mode = BindingMode.OneWay);
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(EnumValue<>)))
        {
            valueControl = createEnumValueControl();
            BindingHelper.BindProperty(valueControl, PortfolioManager.UI.PrintableControl.DisplayEnumValueTextEditControl.EnumValueProperty, data, viewElement.GetText(), binding => binding.Mode = BindingMode.OneWay);
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(CurrencyValue<>)))
        {
            valueControl = createCurrencyValueControl();
            BindingHelper.BindProperty(valueControl, MoneyOnTextBlock.CurrencyProperty, data, viewElement.GetText(), binding => binding.Mode = BindingMode.OneWay);
        }
        else if (ReflectionExtensions.IsSameGenericDefinition(type, typeof(StandardValue<,>)))
        {
            IFormattedTextBinding viewElementTyped =
                (IFormattedTextBinding) viewElement;
            valueControl = createStandardValueControl(viewElement.Description);
            BindingHelper.BindProperty(valueControl, TextBlock.TextProperty, data, viewElement.GetText(), binding =>
            {
                // StringFormat and TargetNullText use different tests. A whitespace-only format is
                // skipped, but a whitespace-only null text such as " " is still applied, so a null
                // value then shows as a blank rather than as nothing.
                if (!IsNullOrWhiteSpace(viewElementTyped.StringFormat))
                    binding.StringFormat = viewElementTyped.StringFormat;
                if (!IsNullOrEmpty(viewElementTyped.TargetNullText))
                    binding.TargetNullValue = viewElementTyped.TargetNullText;
                binding.Mode = BindingMode.OneWay;
            });
        }
        else
        {
            throw new Exception(Format(PortfolioManager.Resources.SummaryViewResources.errMsg_ViewConfigurationNotSupported, MethodBase.GetCurrentMethod().DeclaringType.Name, type));
        }

        return valueControl;
    }
    
    /// <summary>
    /// The value factories share centered alignment and normal weight, so values sit in the middle
    /// of their grid cell, unlike the bold labels.
    /// </summary>
    private static PercentageTextBlock createPercentageValueControl()
    {
        return new PercentageTextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            FontWeight = FontWeights.Normal,
        };
    }
    private static PortfolioManager.UI.PrintableControl.DisplayEnumValueTextEditControl createEnumValueControl()
    {
        return new PortfolioManager.UI.PrintableControl.DisplayEnumValueTextEditControl { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Normal, };
    }
    private static MoneyOnTextBlock createCurrencyValueControl()
    {
        return new MoneyOnTextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, FontWeight = FontWeights.Normal, };
    }
    private static MoneyDisplay createValueControl(string description)
    {
        return new MoneyDisplay
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            FontWeight = FontWeights.Normal,
            ToolTip = description
        };
    }
    private static TextBlock createStandardValueControl(string description)
    {
        return new TextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            FontWeight = FontWeights.Normal,
            ToolTip = description,
        };
    }

    /// <summary>
    /// Each load starts from an empty summary: rows from an earlier load are dropped before
    /// RefreshForItem adds new ones.
    /// </summary>
    protected override void OnLoadingStarted()
    {
        base.OnLoadingStarted();
        _summaryContent.Clear();
    }

    /// <summary>
    /// Does nothing for an object whose exact runtime type has no registered descriptor, and a null
    /// argument throws at GetType. Each call appends a new row, so refreshing the same object twice
    /// shows it twice.
    /// </summary>
    protected void RefreshForItem(object businessObject)
    {
        if (_viewConfigurations.ContainsKey(businessObject.GetType()))
        {
            BindingDescriptor viewConfiguration = _viewConfigurations[businessObject.GetType()];
            addPanelForObject(businessObject, viewConfiguration);
        }
    }

    /// <summary>
    /// Builds one summary row for a business object. Single items go straight into the row's grid,
    /// while collection and group items become panels in a separate list below that grid. On
    /// screen, all single items therefore come before every panel, whatever their order in Items.
    /// Item types that match none of the three branches are skipped without error.
    /// </summary>
    private void addPanelForObject(object businessObject, BindingDescriptor viewConfiguration)
    {
        RowTemplate row = new RowTemplate(viewConfiguration);

        foreach (ILabeledValue viewElement in viewConfiguration.Items)
        {
            Type currentItemType = viewElement.GetType();

            if (ReflectionExtensions.IsSameGenericDefinition(currentItemType, typeof(CollectionItem<,,>)))
            {
                IItemsBinding itemTyped = (IItemsBinding) viewElement;
                // Nothing is added when the collection is null or empty.
                var grid = resolveGridRowFromCollectionItem(businessObject, itemTyped);

                if (grid.HasValue())
                {
                    row.GetRowPanels().Add(grid.Value);
                }
            }
            else if (ReflectionExtensions.IsSameGenericDefinition(currentItemType, typeof(SingleItem<,>)))
            {
                addPanelForCollectionItem(businessObject, viewElement, row.GetGridLayout());
            }
            else if (ReflectionExtensions.IsSameGenericDefinition(currentItemType, typeof(ItemGroup<,>)))
            {
                IDataGroup itemGroupTyped = (IDataGroup) viewElement;
                var grid = resolveGridRowFromItemGroup(businessObject, itemGroupTyped);

                if (grid.HasValue())
                {
                    row.GetRowPanels().Add(grid.Value);
                }
            }
        }

        // Both handlers capture this object and this row: Open passes the object to the
        // descriptor's Apply, and Remove takes only this row out of the summary list.
        row.GetActionButton().Click += (sender, e) => viewConfiguration.Apply(businessObject);
        row.GetRemoveButton().Click += (sender, e) => _summaryContent.Remove(row.GetRootElement());

        // The row joins the displayed list only after its content and handlers are in place.
        _summaryContent.Add(row.GetRootElement());
    }

    /// <summary>
    /// Resolves the group's source by the nested path from Value, then builds a panel whose header
    /// label is bound to that source and whose children are resolved against it rather than the
    /// outer object. A null source, or a group with no items, yields OptionFactory's shared
    /// instance, which callers test with HasValue and skip.
    /// </summary>
    private static Optional<FrameworkElement> resolveGridRowFromItemGroup(object contextData, IDataGroup itemGroup)
    {
        object source = ReflectionExtensions.GetNestedValue(contextData, itemGroup.Value.GetText());

        if (source == null)
            return OptionFactory.GetSharedInstance();

        if (itemGroup.Items.Length != 0)
        {
            // The children go through the same dispatch as a top-level row, so a group can hold
            // further groups and collections at any depth; they are built only when the panel is
            // first expanded.
            ItemGroupPanel panel = new ItemGroupPanel(source, itemGroup, grid => addCollectionItemElementsToGridControl(source, itemGroup.Items, grid));

            return panel.RootFrameworkElement;
        }

        return OptionFactory.GetSharedInstance();
    }

    /// <summary>
    /// Reads the collection at ItemsPropertyPath and, when it has at least one element, wraps it in
    /// a collapsed expander. The header label binds to the parent object, while each grid row binds
    /// to one element; for example a collection of three elements yields three rows, each holding
    /// that element's label and value.
    /// </summary>
    private static Optional<FrameworkElement> resolveGridRowFromCollectionItem(object contextData,
        IItemsBinding collectionItem)
    {
        object collection = ReflectionExtensions.GetNestedValue(contextData, collectionItem.ItemsPropertyPath);

        if (collection == null)
            return OptionFactory.GetSharedInstance();

        // A non-null value that isn't IEnumerable throws InvalidCastException here.
        IEnumerable items = (IEnumerable) collection;

        // The sequence is enumerated once here to count it, and again when the panel first expands
        // and builds its rows.
        if (EnumerableExtensions.CountItems(items) > 0)
        {
            CollectionItemPanel viewModel = new CollectionItemPanel(contextData, collectionItem, grid => addCollectionItemElementsToGridControl(collectionItem, items, grid));

            return viewModel.RootFrameworkElement;
        }

        return OptionFactory.GetSharedInstance();

    }

    /// <summary>
    /// Collapsed expander for a collection item. Its row grid is filled through the supplied
    /// callback on the first IsExpanded change, so a collection that is never opened creates no row
    /// controls.
    /// </summary>
    private sealed class CollectionItemPanel : SimpleBindableObject
    {
        /// <summary>
        /// The string is interpolated and then passed to Format, so braces are escaped twice.
        /// {{{{DynamicResource name}}}} becomes {{DynamicResource name}} after interpolation and
        /// {DynamicResource name} after Format, while {{0}} becomes the {0} slot that Format fills
        /// with the description.
        /// </summary>
        private static readonly string XamlString =
            $@"
<Grid
    Margin='0,0,0,0'
    Width='{{{{DynamicResource {PortfolioManager.Resources.SummaryViewResources.eSize_ExpanderWidth}}}}}'
    xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    HorizontalAlignment='Stretch'
    VerticalAlignment='Stretch'>
    
    <StackPanel VerticalAlignment='Stretch'>
        <Expander
            x:Name='CollectionContent'
            Padding='20,0,20,0'
            ExpandDirection='Down'
            HorizontalAlignment='Stretch'
            VerticalAlignment='Stretch'>
    
            <Expander.Header>
                <TextBlock FontWeight='Bold' Margin='1,1,3,1' VerticalAlignment='Center' ToolTip='{{0}}'>
                {PortfolioManager.Resources.SummaryViewResources.eUIElement_ItemsLabelPrefix}<Run Text='{{{{Binding ItemsCountText, Mode=OneWay}}}}'/><Run Text=')' FontWeight='Normal'/>
                </TextBlock>
            </Expander.Header>

            <Grid x:Name='expanderViewContainer'/>
    
        </Expander>
    </StackPanel>
</Grid>
";
        /// <summary>
        /// Guards the one-time build. It is set only after the callback returns, so an exception in
        /// the callback leaves it false and a later toggle tries again.
        /// </summary>
        private bool _isGridLayoutDone;
        /// <summary>
        /// Callback that fills GridLayout with the collection's rows.
        /// </summary>
        private readonly Action<GridRowAppender> _buildGridLayout;
        private readonly IItemsBinding _collectionItemData;
        private readonly FrameworkElement _rootFrameworkElement;
        private readonly GridRowAppender _gridLayout;
        private bool _isExpanded;

        public CollectionItemPanel(object contextData, IItemsBinding collectionItem, Action<GridRowAppender> buildGridLayout)
        {
            this._collectionItemData = collectionItem;
            this._buildGridLayout = buildGridLayout;
            this._isGridLayoutDone = false;

            _rootFrameworkElement = createRootFrameworkElement(collectionItem.ItemsLabel.Description);
            _gridLayout = createGridLayout();

            Expander expander = (Expander) RootFrameworkElement.FindName("CollectionContent");
            // The header from the XAML template is replaced by the label control built from
            // ItemsLabel against the parent data.
            expander.Header = createCustomElementRow(contextData, collectionItem.ItemsLabel);
            // Expander.IsExpanded binds two-way by default in WPF, so clicks on the expander flow
            // into IsExpanded and reach the change subscription below.
            BindingHelper.BindProperty(expander, Expander.IsExpandedProperty, this, x => x.IsExpanded, null);

            GetPropertyChangedLinks().SubscribeLazy(this, x => x.IsExpanded, collectionControl_ExpandedChanged);
        }

        public FrameworkElement RootFrameworkElement => _rootFrameworkElement;
        public GridRowAppender GridLayout => _gridLayout;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// Runs on every IsExpanded change, collapse included, but builds only once; later toggles
        /// just show or hide the grid already built.
        /// </summary>
        private void collectionControl_ExpandedChanged()
        {
            if (!_isGridLayoutDone)
            {
                _buildGridLayout(GridLayout);
                _isGridLayoutDone = true;
            }
        }

        /// <summary>
        /// Substitutes the description into the template's {0} tooltip slot and parses the result,
        /// with the escaped braces resolving as described on XamlString.
        /// </summary>
        private FrameworkElement createRootFrameworkElement(string description)
        {
            ParserContext parserContext = new ParserContext();
            parserContext.XmlnsDictionary.Add(String.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Format(XamlString, description)));
            FrameworkElement rootFrameworkElement;
            using (memoryStream)
                rootFrameworkElement = (FrameworkElement) XamlReader.Load(memoryStream, parserContext);

            return rootFrameworkElement;
        }

        /// <summary>
        /// Must run after the root is parsed, since it looks up the named container grid inside it.
        /// </summary>
        private GridRowAppender createGridLayout()
        {
            Grid expanderViewContainer = (Grid) this._rootFrameworkElement.FindName("expanderViewContainer");
            return new GridRowAppender(expanderViewContainer);
        }
    }

    /// <summary>
    /// One top-level summary row: an expander, open at start, whose header shows the descriptor's
    /// name with Open and Remove buttons. Its body stacks a grid for single items above an
    /// ItemsControl for panels.
    /// </summary>
    private sealed class RowTemplate
    {
        private const string RemoveButtonCaption = "Remove";

        /// <summary>
        /// Format slots: {0} is the descriptor name and {1} is the remove button caption.
        /// </summary>
        private static readonly string XamlString = @"
<Expander
    xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    IsExpanded='True'
    Margin='0,0,0,5'
    HorizontalAlignment='Stretch'>

    <Expander.Header>
        <StackPanel Orientation='Horizontal'>
            <TextBlock FontWeight='Bold' VerticalAlignment='Center' Text='{0}'/>
            <Button x:Name='ApplyButton' Margin='5,0,0,0' Padding='3,0,3,0' Content='Open'/>
            <Button x:Name='RemoveButton' Margin='5,0,0,0' Padding='3,0,3,0' Content='{1}'/>
        </StackPanel>
    </Expander.Header>

    <StackPanel>
        <Grid x:Name='expanderViewContainer'/>
        <ItemsControl x:Name='SummaryItems'/>
    </StackPanel>
</Expander>
";
        private readonly FrameworkElement _rootFrameworkElement;
        private readonly GridRowAppender _gridLayout;
        private readonly ObservableRangeCollection<FrameworkElement> _rowPanels;
        private readonly Button _actionButton;
        private readonly Button _removeButton;

        public RowTemplate(BindingDescriptor viewConfiguration)
        {
            // Created first, because the constructor ends by using it as the ItemsSource of
            // SummaryItems.
            _rowPanels = new ObservableRangeCollection<FrameworkElement>();

            ParserContext parserContext = new ParserContext();
            string xaml = Format(XamlString, viewConfiguration.Name, RemoveButtonCaption);
            parserContext.XmlnsDictionary.Add(String.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xaml));
            using (memoryStream)
                _rootFrameworkElement = (FrameworkElement) XamlReader.Load(memoryStream, parserContext);

            // Named parts are looked up once and cached; FindName returns null for a name the
            // template lacks, so these names must match the markup.
            Grid expanderViewContainer = (Grid) GetRootElement().FindName("expanderViewContainer");
            _gridLayout = new GridRowAppender(expanderViewContainer);
            _actionButton = (Button) GetRootElement().FindName("ApplyButton");
            _removeButton = (Button) GetRootElement().FindName("RemoveButton");
            ((ItemsControl) GetRootElement().FindName("SummaryItems")).ItemsSource = GetRowPanels();
        }

        public FrameworkElement GetRootElement()
        {
            return _rootFrameworkElement;
        }

        public GridRowAppender GetGridLayout()
        {
            return _gridLayout;
        }

        public ObservableRangeCollection<FrameworkElement> GetRowPanels()
        {
            return _rowPanels;
        }

        public Button GetActionButton()
        {
            return _actionButton;
        }

        public Button GetRemoveButton()
        {
            return _removeButton;
        }
    }

    /// <summary>
    /// Collapsed expander for an item group, with the same lazy one-time build as
    /// CollectionItemPanel. The label goes into a horizontal header panel, and the description
    /// becomes the expander's tooltip through the {0} slot; this string is not interpolated, so its
    /// braces are single.
    /// </summary>
    private sealed class ItemGroupPanel : SimpleBindableObject
    {
        private static readonly string XamlString = @"
<Grid
    Margin='0,0,0,0'
    xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
    xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'
    HorizontalAlignment='Stretch'
    VerticalAlignment='Stretch'>

    <Expander
        x:Name='GroupContent'
        Padding='20,0,20,0'
        ExpandDirection='Down'
        HorizontalAlignment='Stretch'
        VerticalAlignment='Stretch'
        ToolTip='{0}'>

        <Expander.Header>
            <StackPanel x:Name='GroupHeader' Orientation='Horizontal'/>
        </Expander.Header>

        <Grid x:Name='expanderViewContainer'/>

    </Expander>
</Grid>
";
        private bool _isGridLayoutDone;
        private readonly Action<GridRowAppender> _buildGridLayout;
        private readonly IDataGroup _itemGroupData;
        private readonly FrameworkElement _rootFrameworkElement;
        private readonly GridRowAppender _gridLayout;
        private bool _isExpanded;

        public ItemGroupPanel(object contextData, IDataGroup itemGroup, Action<GridRowAppender> buildGridLayout)
        {
            this._itemGroupData = itemGroup;
            this._buildGridLayout = buildGridLayout;
            this._isGridLayoutDone = false;

            _rootFrameworkElement = createRootFrameworkElement(itemGroup.Label.Description);
            _gridLayout = createGridLayout();

            ((StackPanel) RootFrameworkElement.FindName("GroupHeader")).Children.Add(createCustomElementRow(contextData, itemGroup.Label));
            // The label added to GroupHeader is bound to the group's source, passed in as
            // contextData. As in CollectionItemPanel, the two-way default makes expanding in the
            // UI trigger the one-time build.
            Expander expander = (Expander) RootFrameworkElement.FindName("GroupContent");
            BindingHelper.BindProperty(expander, Expander.IsExpandedProperty, this, x => x.IsExpanded, null);

            GetPropertyChangedLinks().SubscribeLazy(this, x => x.IsExpanded, itemGroupControl_ExpandedChanged);
        }

        public FrameworkElement RootFrameworkElement => _rootFrameworkElement;
        public GridRowAppender GridLayout => _gridLayout;

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        /// <summary>
        /// Same once-only build as in CollectionItemPanel, guarded by _isGridLayoutDone.
        /// </summary>
        private void itemGroupControl_ExpandedChanged()
        {
            if (!_isGridLayoutDone)
            {
                _buildGridLayout(GridLayout);
                _isGridLayoutDone = true;
            }
        }

        private FrameworkElement createRootFrameworkElement(string description)
        {
            ParserContext parserContext = new ParserContext();
            parserContext.XmlnsDictionary.Add(String.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            MemoryStream memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(Format(XamlString, description)));
            FrameworkElement rootFrameworkElement;
            using (memoryStream)
                rootFrameworkElement = (FrameworkElement) XamlReader.Load(memoryStream, parserContext);

            return rootFrameworkElement;
        }

        private GridRowAppender createGridLayout()
        {
            Grid expanderViewContainer = (Grid) this._rootFrameworkElement.FindName("expanderViewContainer");
            return new GridRowAppender(expanderViewContainer);
        }
    }

    /// <summary>
    /// Builds the rows of an expanded collection: one Auto-height row per element, with both the
    /// label and the value descriptor bound to that element rather than to the parent.
    /// </summary>
    private static void addCollectionItemElementsToGridControl(IItemsBinding collectionItem, IEnumerable collectionItemsCollection, GridRowAppender gridControl)
    {
        foreach (object collectionItemElement in collectionItemsCollection)
        {
            FrameworkElement itemsLabel = createCustomElementRow(collectionItemElement, collectionItem.Label);
            FrameworkElement itemsValue = createCustomElementRow(collectionItemElement, collectionItem.Value);
            gridControl.AddRow(GridLength.Auto, new UIElement[] { itemsLabel, itemsValue });
        }
    }

    /// <summary>
    /// Builds the content of an expanded group with the same three-way dispatch as
    /// addPanelForObject, but everything goes into one grid in Items order. Nested collections and
    /// groups take a one-cell row, single items a label-and-value row, and unmatched item types are
    /// skipped.
    /// </summary>
    private static void addCollectionItemElementsToGridControl(object contextData, ILabeledValue[] collectionItems, GridRowAppender gridControl)
    {
        foreach (ILabeledValue collectionItem in collectionItems)
        {
            Type collectionItemType = collectionItem.GetType();
            if (ReflectionExtensions.IsSameGenericDefinition(collectionItemType, typeof(CollectionItem<,,>)))
            {
                IItemsBinding collectionItemTyped = (IItemsBinding) collectionItem;
                var grid = resolveGridRowFromCollectionItem(contextData, collectionItemTyped);

                if (grid.HasValue())
                {
                    gridControl.AddRow(GridLength.Auto, new UIElement[] { grid.Value });
                }
            }
            else if (ReflectionExtensions.IsSameGenericDefinition(collectionItemType, typeof(SingleItem<,>)))
            {
                addPanelForCollectionItem(contextData, collectionItem, gridControl);
            }
            else if (ReflectionExtensions.IsSameGenericDefinition(collectionItemType, typeof(ItemGroup<,>)))
            {
                var grid = resolveGridRowFromItemGroup(contextData, (IDataGroup) collectionItem);

                if (grid.HasValue())
                {
                    gridControl.AddRow(GridLength.Auto, new UIElement[] { grid.Value });
                }
            }
        }
    }

    /// <summary>
    /// Adds one Auto-height grid row with the item's label in the first cell and its value in the
    /// second, both bound to contextData.
    /// </summary>
    private static void addPanelForCollectionItem(object contextData, ILabeledValue item, GridRowAppender gridControl)
    {
        FrameworkElement itemLabel = createCustomElementRow(contextData, item.Label);
        FrameworkElement itemValue = createCustomElementRow(contextData, item.Value);
        gridControl.AddRow(GridLength.Auto, new UIElement[] { itemLabel, itemValue });
    }
}
