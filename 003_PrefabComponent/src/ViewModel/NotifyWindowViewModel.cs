/*
 * Holds the title, message, icon and button resource keys, plus size and owner window, for a
 * two-button prompt dialog; callers replace these defaults before showing it.
 */
using System.Windows;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 未保存提示dialog的ViewModel
    /// </summary>
    public class NotifyWindowViewModel : BaseViewModel
    {
        public string GeometryIconKey { get; set; } = "DrawingGroup.About";
        public string TipKey { get; set; } = "GridFieldView.KeyDataTips";
        public string LeftButtonKey { get; set; } = "Common.DialogSave";
        public string RightButtonKey { get; set; } = "Common.DialogNotSave"; 
        public string TitleKey { get; set; } = "Common.Tip";
        public double Width { get; set; } = 310;
        public double Height { get; set; } = 140; 
        /// <summary>
        /// Left unset by default, so whoever shows the dialog must assign the owning window.
        /// </summary>
        public Window Owner { get; set; } 
        public NotifyWindowViewModel()
        {
        }
    }
}
