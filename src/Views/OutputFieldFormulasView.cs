/*
 * User control that shows, in a DevExpress grid, an OutputFieldFormulasList supplied through a
 * dependency property. The constructor loads the XAML, and during loading Connect is called once
 * per named element. Connect stores the grid's three columns in fields for connection ids 1 to 3,
 * so code can reach them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.Grid;
using PortfolioManager.BusinessModel;

namespace Views
{
    public sealed class OutputFieldFormulasView : ObservableViewBase,
        IComponentConnector
    {
        /// <summary>
        /// Registered with no metadata, so the property defaults to null and binds one-way unless a
        /// binding says otherwise.
        /// </summary>
        public static readonly DependencyProperty OutputFieldFormulasProperty =
            DependencyProperty.Register(ResourceStrings.Lookup(-467429670), typeof(OutputFieldFormulasList),
                typeof(OutputFieldFormulasView));

        /// <summary>
        /// These column fields stay null until the markup has loaded and Connect has assigned them.
        /// </summary>
        internal GridColumn FirstColumn;
        internal GridColumn SecondColumn;
        internal GridColumn ThirdColumn;
        private bool contentLoaded;

        public OutputFieldFormulasView()
        {
            InitializeComponent();
        }

        public OutputFieldFormulasList OutputFieldFormulas
        {
            get { return (OutputFieldFormulasList) GetValue(OutputFieldFormulasProperty); }
            set { SetValue(OutputFieldFormulasProperty, value); }
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")
        ]
        public void InitializeComponent()
        {
            if (contentLoaded)
            {
                return;
            }
            contentLoaded = true;
            var resourceLocater =
                new Uri(ResourceStrings.Lookup(-467583368), UriKind.Relative);
            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode,
         System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0"),
         EditorBrowsable(EditorBrowsableState.Never)
        ]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    FirstColumn = (GridColumn) target;
                    break;
                case 2:
                    SecondColumn = (GridColumn) target;
                    break;
                case 3:
                    ThirdColumn = (GridColumn) target;
                    break;
                // Any id outside 1 to 3 only marks the content as loaded.
                default:
                    contentLoaded = true;
                    break;
            }
        }
    }
}
