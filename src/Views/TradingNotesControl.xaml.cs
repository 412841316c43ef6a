/*
 * A user control that holds a sequence of TradingNoteModel items in one dependency property, so
 * the notes can be bound.
 */
using DevExpress.Xpf.DocumentViewer;
using System.Windows.Controls;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Docking;
using DevExpress.Data.Printing;
using System.Collections.Generic;
using System.Windows;

namespace Views
{
    public sealed partial class TradingNotesControl : ObservableViewBase
    {
        public TradingNotesControl()
        {
            InitializeComponent();
        }

		/// <summary>
		/// No metadata is passed, so the default value is null until a value is set.
		/// </summary>
		public static readonly DependencyProperty TradingNotesProperty =
			DependencyProperty.Register(nameof(TradingNotes), typeof(IEnumerable<TradingNoteModel>), typeof(TradingNotesControl));

		public IEnumerable<TradingNoteModel> TradingNotes
		{
			get => (IEnumerable<TradingNoteModel>)GetValue(TradingNotesProperty);
			set => SetValue(TradingNotesProperty, value);
		}
    }
}
