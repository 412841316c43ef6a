/*
 * Dialog view whose content is defined entirely by its markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Views {
    public sealed partial class ThreeButtonDialog : ObservableViewBase {
        public ThreeButtonDialog()
        {
            InitializeComponent();
        }
    }
}
