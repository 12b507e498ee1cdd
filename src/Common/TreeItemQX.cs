using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
namespace StoreMan.Common
{
    /// <summary>
    /// Tree node for the checkable menu tree. Checking a node checks all its children and makes its
    /// parent re-evaluate.
    /// </summary>
    class TreeItemQX : INotifyPropertyChanged
    {
        public string Remarks
        {
            get;
            set;
        }
        public string Id
        {
            get;
            set;
        }
        public string text
        {
            get;
            set;
        }
        public string storecode
        {
            get;
            set;
        }
        public string itemIcon
        {
            get;
            set;
        }
        public TreeItemQX parent
        {
            get;
            set;
        }

        public ObservableCollection<TreeItemQX> children
        {
            get;
            set;
        }
        public TreeItemQX()
        {
            children = new ObservableCollection<TreeItemQX>();
        }

        #region IsChecked 属性
        /// <summary>
        /// Gets/sets the state of the associated UI toggle (ex. CheckBox).
        /// The return value is calculated based on the check state of all
        /// child items.  Setting this property to true or
        /// false will set all children to the same check state, and setting
        /// it to any value will cause the parent to verify its check state.
        /// </summary>
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { this.SetIsChecked(value, true, true); }
        }

        /// <summary>
        /// Returns early when the value is unchanged, which ends the recursion between parent and
        /// child. A null value is never pushed down to the children.
        /// </summary>
        void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == _isChecked)
                return;

            _isChecked = value;

            if (updateChildren && _isChecked.HasValue)
            {
                // Children are updated with updateParent false, so the parent is verified once and
                // not once per child.
                foreach (TreeItemQX child in this.children)
                    child.SetIsChecked(_isChecked, true, false);
            }

            if (updateParent && this.parent != null)
            {
                this.parent.VerifyCheckState();
            }

            this.OnPropertyChanged("IsChecked");
        }
        bool? _isChecked = false;
        #endregion // IsChecked 属性

        #region VerifyCheckState 方法
        /// <summary>
        /// Updates this item's check state based on its children.
        /// </summary>
        public void VerifyCheckState()
        {
            bool? state = null;

            for (int i = 0; i < this.children.Count; ++i)
            {
                bool? current = this.children[i].IsChecked;

                if (i == 0)
                    state = current;
                else if (state != current)
                {
                    state = true;
                    break;
                }
            }

            this.SetIsChecked(state, false, true);
        }
        #endregion //VerifyCheckState 方法




        #region INotifyPropertyChanged 成员定义

        void OnPropertyChanged(string prop)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged 成员定义
    }
}
