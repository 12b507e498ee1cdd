using System.Collections.Generic;

namespace StoreMan.Common
{
    /// <summary>
    /// Tree node shown by ComboBoxTreeView. Children stays null until the first child is added.
    /// </summary>
    public class ITreeItemQXModel
    {
        public string Id { get; set; }
        public string text { get; set; }
        public string itemIcon { get; set; }
        public ITreeItemQXModel Parent { get; set; }
        public List<ITreeItemQXModel> Children { get; set; }
    }
}
