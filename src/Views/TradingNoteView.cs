#pragma warning disable CC0011 // Equality operator

using System;
using System.Windows;

namespace Views {
    public sealed partial class TradingNoteView : ObservableViewBase, System.Windows.Markup.IComponentConnector {
        public static readonly DependencyProperty TradingNoteProperty = DependencyProperty.Register(global::ResourceStrings.Lookup(-467583900), typeof(TradingNoteModel), typeof(TradingNoteView));

        public TradingNoteView() {
            this.InitializeComponent();
        }

        public TradingNoteModel TradingNote {
            get {
                return (TradingNoteModel)this.GetValue(TradingNoteProperty);
            }
            set {
                this.SetValue(TradingNoteProperty, value);
            }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}
#pragma warning restore CC0011 // Equality operator
