/*
 * Displays a bindable sequence of JSON tokens in a tree, copies a text block's text to the
 * clipboard on double-click, and expands or collapses every node on request. Expand and collapse
 * walk the tree level by level through each control's item container generator. When a level's
 * containers are not generated yet, the walk for that level waits until the generator's status
 * changes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Newtonsoft.Json.Linq;

namespace Views
{
    /// <summary>
    ///     Interaktionslogik für JsonTreeControl.xaml
    /// </summary>
    public sealed partial class JsonTreeControl : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default value is null.
        /// </summary>
        public static readonly DependencyProperty JsonTokensProperty = DependencyProperty.Register( "JsonTokens", typeof( IEnumerable<JToken> ), typeof( JsonTreeControl ) );

        public JsonTreeControl( )
        {
            InitializeComponent( );
        }

        public IEnumerable<JToken> JsonTokens
        {
            get => (IEnumerable<JToken>)GetValue( JsonTokensProperty );
            set => SetValue( JsonTokensProperty, value );
        }

        private void Copy_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Single clicks are ignored, and only the second click of a double-click copies.
            if ( e.ClickCount != 2 ) return;

            var textBlock = sender as TextBlock;
            if ( textBlock != null )
            {
                Clipboard.SetText( textBlock.Text );
            }
        }

        private void ExpandAll_OnClick( object sender, RoutedEventArgs e )
        {
            ToggleNodeExpanded( true );
        }

        private void CollapseAll_OnClick( object sender, RoutedEventArgs e )
        {
            ToggleNodeExpanded( false );
        }

        private void ToggleNodeExpanded( bool isExpanded )
        {
            // An empty tree has no containers to walk.
            if ( ItemsTree.Items.IsEmpty ) return;

            this.ToggleNodeExpanded( ItemsTree, ItemsTree.Items, isExpanded );
        }

        private void ToggleNodeExpanded( ItemsControl parent, ItemCollection items, bool isExpanded )
        {
            var generator = parent.ItemContainerGenerator;
            if ( generator.Status == GeneratorStatus.ContainersGenerated )
            {
                ExpandAllNodes( items, isExpanded, generator );
                return;
            }

            // Deferred path: whenever the generator's status changes, the walk is retried, and
            // ExpandAllNodes does nothing until the status is ContainersGenerated.
            generator.StatusChanged += ( o, _ ) => ExpandAllNodes( items, isExpanded, generator );
        }

        private void ExpandAllNodes( ItemCollection collection, bool expand, ItemContainerGenerator generator )
        {
            if ( generator.Status != GeneratorStatus.ContainersGenerated )
            {
                return;
            }

            foreach ( object item in collection )
            {
                // Items with no generated container, or whose container is not an ItemsControl,
                // are skipped.
                if ( !( generator.ContainerFromItem( item ) is ItemsControl nestedParent ) )
                {
                    continue;
                }

                // Descends into the children before this node's own IsExpanded is set; if the
                // children's containers are not ready, their walk is deferred.
                ToggleNodeExpanded( nestedParent, nestedParent.Items, expand );

                if ( nestedParent is TreeViewItem treeNode )
                {
                    treeNode.IsExpanded = expand;
                }
            }
        }
    }
}
