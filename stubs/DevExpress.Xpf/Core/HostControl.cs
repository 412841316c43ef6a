// Helper for the stand-ins of DevExpress.Xpf controls (not a DevExpress type): a Control that shows
// one WPF element it builds itself, so a stand-in can hand its work on to a plain WPF control
// (a DataGrid, a Menu, a ToolBar) without a theme template.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Core.Native
{
    public abstract class HostControl : Control
    {
        private UIElement _hostedChild;

        static HostControl()
        {
            // A key no theme styles, so no theme template competes with the hosted element.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HostControl), new FrameworkPropertyMetadata(typeof(HostControl)));
        }

        /// <summary>The element shown in place of this control.</summary>
        protected UIElement HostedChild
        {
            get => _hostedChild;
            set
            {
                if (ReferenceEquals(_hostedChild, value))
                {
                    return;
                }
                if (_hostedChild != null)
                {
                    RemoveVisualChild(_hostedChild);
                }
                _hostedChild = value;
                if (_hostedChild != null)
                {
                    AddVisualChild(_hostedChild);
                }
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount => _hostedChild == null ? 0 : 1;

        protected override Visual GetVisualChild(int index)
        {
            if (_hostedChild == null || index != 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            return _hostedChild;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (_hostedChild == null)
            {
                return new Size();
            }
            _hostedChild.Measure(constraint);
            return _hostedChild.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            _hostedChild?.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
    }
}
