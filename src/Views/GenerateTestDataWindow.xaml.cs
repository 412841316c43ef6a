/*
 * Code-behind for a window that only loads its XAML layout.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace Views
{
    public sealed partial class ActionDialog
    {
        public ActionDialog()
        {
            InitializeComponent();
        }
    }
}
