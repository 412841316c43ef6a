using System;
using System.Windows;

using PortfolioManager.DatabaseModel;

namespace Views
{
public sealed class ColumnFormatSelector : ObservableViewBase, System.Windows.Markup.IComponentConnector
{

private bool _contentLoaded;

public static readonly DependencyProperty SelectedColumnFormatTypeProperty;

public ColumnFormatSelector()
{
this.InitializeComponent();
}

public ColumnFormatType SelectedColumnFormatType
{
get
{
return (ColumnFormatType)this.GetValue(ColumnFormatSelector.SelectedColumnFormatTypeProperty);
}
set
{
this.SetValue(ColumnFormatSelector.SelectedColumnFormatTypeProperty, value);
}
}

static ColumnFormatSelector()
{
ColumnFormatSelector.SelectedColumnFormatTypeProperty = DependencyProperty.Register(
ResourceStrings.Lookup(-467585197),
typeof(
ColumnFormatType),
typeof(
ColumnFormatSelector),
new FrameworkPropertyMetadata(
null,
FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
}

[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute(
"PresentationBuildTasks",
"4.0.0.0")]
public void InitializeComponent()
{
if (this._contentLoaded)
{
return;
}
this._contentLoaded = true;
System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467585166), System.UriKind.Relative);
System.Windows.Application.LoadComponent(this, resourceLocator);
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal System.Delegate CreateEventDelegate(
System.Type delegateType,
string handler)
{
return System.Delegate.CreateDelegate(delegateType, this, handler);
}

[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute(
"PresentationBuildTasks",
"4.0.0.0"), System.ComponentModel.EditorBrowsableAttribute(
System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(
int connectionId,
object target)
{
this._contentLoaded = true;
}
}
}
