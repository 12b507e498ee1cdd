using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using StoreModel;
namespace StoreMan.Common
{
    /// <summary>
    /// Same check logic as TreeItemQX, but mixed children give null (the indeterminate state).
    /// </summary>
    class TreeItemUacManageCategory : INotifyPropertyChanged
    {

        public string itemIcon
        {
            get;
            set;
        }
        public ModManagementCategory uacManageCategory
        {
            get;
            set;
        }

        public TreeItemUacManageCategory parentNote
        {
            get;
            set;
        }

        public ObservableCollection<TreeItemUacManageCategory> children
        {
            get;
            set;
        }
        public TreeItemUacManageCategory()
        {
            children = new ObservableCollection<TreeItemUacManageCategory>();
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

        void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == _isChecked)
                return;

            _isChecked = value;

            if (updateChildren && _isChecked.HasValue)
            {
                foreach (TreeItemUacManageCategory child in this.children)
                    child.SetIsChecked(_isChecked, true, false);
            }

            if (updateParent && this.parentNote != null)
            {
                this.parentNote.VerifyCheckState();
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
                    state = null;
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
