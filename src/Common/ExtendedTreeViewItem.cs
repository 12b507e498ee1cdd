using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Common
{
    /// <summary>
    /// Tree item that reports a left-button release through OnHierarchyMouseUp. The release of an
    /// item below it bubbles up to it, so one report reaches the tree per click.
    /// </summary>
    public class ExtendedTreeViewItem : TreeViewItem
    {
        public event MouseEventHandler OnHierarchyMouseUp;

        /// <summary>
        /// Creates the container for one node; the node's header and children come from the tree's
        /// HierarchicalDataTemplate.
        /// </summary>
        public static ExtendedTreeViewItem CreateItemWithBinding()
        {
            return new ExtendedTreeViewItem();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (OnHierarchyMouseUp != null)
            {
                OnHierarchyMouseUp(this, e);
            }
        }
    }
}
