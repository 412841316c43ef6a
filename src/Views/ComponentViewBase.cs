using System;
using System.Windows;

using PortfolioManager.DatabaseModel;

namespace Views
{
public abstract class ComponentViewBase : TradingDialogs, IParameterEditorHost, IReferenceDataListener, IView, System.Windows.Markup.IComponentConnector
{

private bool _contentLoaded;

protected ComponentViewBase()
{
this.InitializeComponent();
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
System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467538169), System.UriKind.Relative);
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
"4.0.0.0"),
System.ComponentModel.EditorBrowsableAttribute(
System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(
int connectionId,
object target)
{
this._contentLoaded = true;
}

System.Windows.Threading.Dispatcher IView.Dispatcher
{
get
{
return this.Dispatcher;
}
}

void IView.Refresh()
{
this.Close();
}
}

public abstract class CurrencyDialogBase : LoggedDxWindow, ICurrencyObserver, IView, System.Windows.Markup.IComponentConnector
{

private bool _contentLoaded;

protected CurrencyDialogBase()
{
this.InitializeComponent();
}

public void OnCurrenciesLoaded(
IObjectCollection<CurrencyObject> currencies)
{
DialogLauncher.ShowDialogSafely(() => new NewCurrencyWindow(currencies), this);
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
System.Uri resourceLocator = new System.Uri(ResourceStrings.Lookup(-467546633), System.UriKind.Relative);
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
"4.0.0.0"),
System.ComponentModel.EditorBrowsableAttribute(
System.ComponentModel.EditorBrowsableState.Never)]
void System.Windows.Markup.IComponentConnector.Connect(
int connectionId,
object target)
{
this._contentLoaded = true;
}

System.Windows.Threading.Dispatcher IView.Dispatcher
{
get
{
return this.Dispatcher;
}
}

void IView.Refresh()
{
this.Close();
}
}
}
