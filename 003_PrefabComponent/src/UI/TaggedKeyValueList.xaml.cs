/*
 * A prefab list whose code-behind forwards mouse enter and leave events from its two handlers to
 * two settable callbacks, passing the sender element.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrefabComponent.UI
{
    public partial class TaggedKeyValueList : BasePrefab
    {

        public TaggedKeyValueList()
        {
            InitializeComponent();
        }

        public Action<object> KeyMouseEnterAction { get; set; }
        public Action<object> KeyMouseLeaveAction { get; set; }

        #region 默认已经实现

        public override void HandleThemeColorChanged()
        {
        }

        /// <summary>
        /// Either callback may stay null, in which case the event is ignored.
        /// </summary>
        private void MultiTagOnMouseEnter(object sender, MouseEventArgs e)
        {
            KeyMouseEnterAction?.Invoke(sender);
        }

        private void MultiTagOnMouseLeave(object sender, MouseEventArgs e)
        {
            KeyMouseLeaveAction?.Invoke(sender);
        }
        #endregion
    }
}
