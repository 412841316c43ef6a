#pragma warning disable 1591

namespace Views {
    
    
    /// <summary>
    /// EnumSelectionControl
    /// </summary>
    public sealed class EnumSelectionControl : ObservableViewBase, System.Windows.Markup.IComponentConnector {
        private System.Collections.Generic.IReadOnlyList<SelectOption> _enumMembers;
        
        private bool _contentLoaded;
        
        public static readonly System.Windows.DependencyProperty SelectedItemsProperty = System.Windows.DependencyProperty.Register(global::ResourceStrings.Lookup(-467586339), typeof(System.Collections.Generic.IList<object>), typeof(EnumSelectionControl), new System.Windows.FrameworkPropertyMetadata(System.Linq.Enumerable.Empty<object>(), System.Windows.FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        
        public static readonly System.Windows.DependencyProperty EnumTypeProperty = System.Windows.DependencyProperty.Register(global::ResourceStrings.Lookup(-467586335), typeof(System.Type), typeof(EnumSelectionControl), new System.Windows.FrameworkPropertyMetadata(null, new System.Windows.PropertyChangedCallback(OnEnumTypeChanged)));
        
        public EnumSelectionControl() {
            this.InitializeComponent();
        }
        
        public System.Collections.Generic.IList<object> SelectedItems {
            get {
                return ((System.Collections.Generic.IList<object>)(this.GetValue(SelectedItemsProperty)));
            }
            set {
                this.SetValue(SelectedItemsProperty, value);
            }
        }
        
        public System.Type EnumType {
            get {
                return ((System.Type)(this.GetValue(EnumTypeProperty)));
            }
            set {
                this.SetValue(EnumTypeProperty, value);
            }
        }
        
        public System.Collections.Generic.IReadOnlyList<SelectOption> EnumMembers {
            get {
                return this._enumMembers;
            }
            private set {
                this.SetProperty<System.Collections.Generic.IReadOnlyList<SelectOption>, PropertyValueGetter<System.Collections.Generic.IReadOnlyList<SelectOption>>>(ref this._enumMembers, value, new System.Func<string>(this.GetEnumMembersPropertyName), new PropertyValueGetter<System.Collections.Generic.IReadOnlyList<SelectOption>>(this.EnumMembers));
            }
        }
        
        private static void OnEnumTypeChanged(System.Windows.DependencyObject sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            EnumSelectionControl control = (EnumSelectionControl)sender;
            if (control.EnumType != null) {
                control.EnumMembers = EnumDisplayCache.GetDisplays(control.EnumType);
            }
        }
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri(global::ResourceStrings.Lookup(-467586320), System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            this._contentLoaded = true;
        }
        
        private string GetEnumMembersPropertyName() {
            return this.Get<System.Collections.Generic.IReadOnlyList<SelectOption>>(() => this.EnumMembers);
        }
    }
}

#pragma warning restore 1591
