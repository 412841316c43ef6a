/*
 * Code-behind for a page view that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.CommandWpf;

namespace Views
{
    public sealed partial class PageComponent : ObservableViewBase
    {
        public PageComponent()
        {
            InitializeComponent();
        }
    }
}
