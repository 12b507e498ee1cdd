using System.Windows.Controls;
using System.Windows.Input;

namespace StoreMan.Common
{
    /// <summary>
    /// A drop-down that shows the ITreeItemQXModel tree of its DataContext's Items (a
    /// TreeItemTJFLModel); SelectedItem is the node last picked in that tree.
    /// </summary>
    public partial class ComboBoxTreeView : ComboBox
    {
        private ExtendedTreeView tree;
        private TextBlock selectedText;
        private ITreeItemQXModel selectedNode;

        public ComboBoxTreeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The picked tree node, or null while none has been picked.
        /// </summary>
        public new ITreeItemQXModel SelectedItem
        {
            get { return selectedNode; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (tree != null)
            {
                tree.OnHierarchyMouseUp -= Tree_OnHierarchyMouseUp;
            }
            tree = GetTemplateChild("PART_Tree") as ExtendedTreeView;
            selectedText = GetTemplateChild("PART_Text") as TextBlock;
            if (tree != null)
            {
                tree.OnHierarchyMouseUp += Tree_OnHierarchyMouseUp;
            }
        }

        private void Tree_OnHierarchyMouseUp(object sender, MouseEventArgs e)
        {
            ITreeItemQXModel node = tree.SelectedItem as ITreeItemQXModel;
            if (node == null)
            {
                return;
            }
            selectedNode = node;
            if (selectedText != null)
            {
                selectedText.Text = node.text;
            }
            IsDropDownOpen = false;
        }
    }
}
