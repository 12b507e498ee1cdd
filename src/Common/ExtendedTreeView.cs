/*
 * A TreeView that generates ExtendedTreeViewItem containers and re-raises their OnHierarchyMouseUp
 * as its own event, with the tree as sender.
 */
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;

namespace StoreMan.Common
{
    public class ExtendedTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            ExtendedTreeViewItem item = ExtendedTreeViewItem.CreateItemWithBinding();

            // Each generated container is wired to the forwarding handler as it is created.
            item.OnHierarchyMouseUp += this.OnChildItemMouseLeftButtonUp;

            return item;
        }

        private void OnChildItemMouseLeftButtonUp(object sender, MouseEventArgs e)
        {
            // Forward the event
            if (OnHierarchyMouseUp != null)
            {
                // The original event args are passed through unchanged.
                OnHierarchyMouseUp(this, e);
            }
        }

        public event MouseEventHandler OnHierarchyMouseUp;
    }
}
