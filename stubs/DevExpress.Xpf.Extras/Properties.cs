// Stands in for the XAML namespace mappings of the DevExpress WPF docking, printing, charts,
// pivot grid and ribbon libraries: maps the xmlns URIs the program's views declare onto the
// stand-in namespaces of this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/docking", "DevExpress.Xpf.Docking.Base")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/printing", "DevExpress.Xpf.Printing")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pivotgrid", "DevExpress.Xpf.PivotGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/windowsui", "DevExpress.Xpf.WindowsUI")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/documentviewer", "DevExpress.Xpf.DocumentViewer")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/docking", "dxdo")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/printing", "dxp")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/charts", "dxc")]
[assembly: XmlnsPrefix("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "dxr")]
