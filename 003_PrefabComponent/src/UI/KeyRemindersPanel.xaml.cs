/*
 * Code-behind for a prefab panel whose constructor only loads its XAML-defined content.
 */
using PrefabComponent.Base;

namespace PrefabComponent.UI
{
    /// <summary>
    /// 获取重要提醒信息
    /// </summary>
    public partial class KeyRemindersPanel : BasePrefab
    {
        public KeyRemindersPanel()
        {
            InitializeComponent();
        }
    }

}
