// Stand-in for the XAML namespace mapping of the DevExpress WPF libraries: the program's views
// declare the DevExpress schema URIs, and these attributes map them onto this assembly's namespaces.
using System.Windows;
using System.Windows.Markup;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.Settings")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/controls", "DevExpress.Xpf.Controls")]

[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/core", "dx")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/bars", "dxb")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/grid", "dxg")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/editors", "dxe")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/controls", "dxco")]
