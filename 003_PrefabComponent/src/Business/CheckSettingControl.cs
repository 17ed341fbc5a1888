/*
 * Assembles a vertical menu panel whose sections are chosen by CheckSettingFuncType flags: number
 * marks, color marks, a sticky-note entry, a clear-all entry and a management entry, separated by
 * one-pixel splitters. The securities provider set here is passed on to the number and color
 * sub-controls, so all sections act on the same selection. The clear-all entry drives both
 * sub-controls' cancel methods, touches each security's sticky note and then saves through
 * ChangeStickNote. The sticky-note entry only hands the securities to OnClickStickyNoteItem.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Privotec.Context;
using System.Runtime.CompilerServices;
using Privotec.UI.Controls;
using Privotec.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Privotec.UI;

namespace PrefabComponent.Business
{
    public class CheckSettingControl:CheckSettingBaseControl
    {
        private CheckSettingNumberControl _numberCheck;
        private CheckSettingColorControl _colorCheck;

        /// <summary>
        /// Forwards only to sub-controls the constructor built; sections left out are skipped. The
        /// constructor runs first, so any later assignment reaches both built sections.
        /// </summary>
        public override Func<List<Security>> GetSecuritiesHandler
        {
            get => _getSecuritiesHandler;
            set
            {
                if (_numberCheck != null) _numberCheck.GetSecuritiesHandler = value;
                if (_colorCheck != null) _colorCheck.GetSecuritiesHandler   = value;
                _getSecuritiesHandler             = value;
            }
        }

        /// <summary>
        /// The default enables all five flags. The constructor replaces it only for a non-zero
        /// type, so Default (0) means the full menu; for example, passing ColorCheckSetting |
        /// CancleAllMark (9) builds only the color section and the clear-all entry.
        /// </summary>
        private CheckSettingFuncType CheckSettingFuncType { get; set; } = CheckSettingFuncType.ColorCheckSetting | CheckSettingFuncType.NumberCheckSetting | CheckSettingFuncType.InsetTextMark | CheckSettingFuncType.CancleAllMark | CheckSettingFuncType.MarkManagement;
        /// <summary>
        /// 便签点击项的回调
        /// </summary>
        public Action<List<Security>> OnClickStickyNoteItem;

        private StackPanel _mainContent = new StackPanel() { Orientation = Orientation.Vertical };
        /// <summary>
        /// 打标控件构造函数
        /// </summary>
        /// <param name="type">需要创建的打标菜单类型</param>
        public CheckSettingControl(CheckSettingFuncType type = CheckSettingFuncType.Default)
        {
            if (type != CheckSettingFuncType.Default)
            {
                CheckSettingFuncType = type;
            }
            
            _mainContent.SetBackgroundKey(BrushKeys.F2);
            
            // The number section goes first without a splitter and every later section adds one
            // before itself, so without the number section the panel starts with a splitter.
            if (CheckSettingFuncType.HasFlag(CheckSettingFuncType.NumberCheckSetting))
            {
                _numberCheck = new CheckSettingNumberControl();
                _mainContent.Children.Add(_numberCheck);
            }

            if (CheckSettingFuncType.HasFlag(CheckSettingFuncType.ColorCheckSetting))//颜色打标
            {
                _mainContent.Children.Add(CreateSpliter());
                _colorCheck = new CheckSettingColorControl();
                _mainContent.Children.Add(_colorCheck);
            }

            if (CheckSettingFuncType.HasFlag(CheckSettingFuncType.InsetTextMark))
            {
                _mainContent.Children.Add(CreateSpliter());
                _mainContent.Children.Add(make_StickyNote_label());
            }

            if (CheckSettingFuncType.HasFlag(CheckSettingFuncType.CancleAllMark))
            {
                _mainContent.Children.Add(CreateSpliter());
                _mainContent.Children.Add(make_recover_label());
            }

            if (CheckSettingFuncType.HasFlag(CheckSettingFuncType.MarkManagement))
            {
                _mainContent.Children.Add(CreateSpliter());
                _mainContent.Children.Add(MakeManagementLabel());
            }
            
            Content = _mainContent;
        }

        /// <summary>
        /// Lets the host replace the F2 background set in the constructor.
        /// </summary>
        public void SetBackgroundKey(string key)
        {
            _mainContent.SetBackgroundKey(key);
        }
        
        private Border CreateSpliter()
        {
            var border = new Border() { Height = 1, Width = 112, HorizontalAlignment = HorizontalAlignment.Center };
            border.SetBackgroundKey(BrushKeys.F3);
            return border;
        }

        /// <summary>
        /// 管理个股打标面板的菜单项
        /// </summary>
        /// <returns>菜单项</returns>
        private Border MakeManagementLabel()
        {
            Border border = MakeItemBorder("MarkManagementItemKey");
            // Sends the show action each time this entry becomes visible, not only once.
            border.IsVisibleChanged += (sender, e) =>
                                       {
                                           if (sender is Border { IsVisible: true })
                                           {
                                               MarkHelper.SendAction("ManagementMarkShow");
                                           }
                                       };

            border.MouseDown += (sender, e) =>
                                {
                                    MarkHelper.SendAction("ClickMenuMarkManagementAction");
                                    MarkManagement.ShowMarkManagementWindow();
                                };
            return border;
        }

        /// <summary>
        /// Shared builder for the text entries: the label text comes from the resource key, the
        /// foreground turns C4 on hover and back to C2 on leave, and the key is kept in the label's
        /// Tag.
        /// </summary>
        private Border MakeItemBorder(string resourceKey)
        {
            Border border = new Border() { Margin = new Thickness(12, 8, 0, 8), HorizontalAlignment = HorizontalAlignment.Stretch, MinWidth = 68 };
            var label = MarkHelper.CreateResourceLabel(MarkHelper.ResourceProvider.GetMenuTextKey(resourceKey), 0, Privotec.UI.ToolsonButton.ThicknessHelper.zero);
            label.MouseEnter += (sender, e) =>
                                {
                                    (sender as Label)?.SetForegroundKey(BrushKeys.C4);
                                };
            label.MouseLeave += (sender, e) =>
                                {
                                    (sender as Label)?.SetForegroundKey(BrushKeys.C2);
                                };
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            border.SetBorderBrushKey(BrushKeys.L2);
            
            border.Child = label;
            label.Tag    = resourceKey;
            return border;
        }

        /// <summary>
        /// 恢复初始化面板的菜单项
        /// </summary>
        /// <returns>菜单项</returns>
        private Border make_recover_label()
        {
            Border border = MakeItemBorder("CancleAllMarkItemKey");
          
            border.MouseDown += CancelAllMark;
            return border;
        }

        /// <summary>
        /// Color marks are cleared and saved first, then number marks, each skipped if its section
        /// was not built. The sticky-note loop follows, and ChangeStickNote saves both managers at
        /// the end.
        /// </summary>
        private void CancelAllMark(object sender, MouseButtonEventArgs e)
        {
            MarkHelper.SendAction("ClickMenuCancelAllMarkAction");
            _colorCheck?.CancleColorMark();
            _numberCheck?.CancleNumberMark();
            
            foreach (var security in Securities)
            {
                var stickyNote = StickyNoteManager?.GetStickyNote(security);
                if (stickyNote != null)
                {
                    // Only notes with a title or at least one entry get SetStickyNoteTitle with
                    // their current title and two false flags; empty notes are left alone.
                    if (!string.IsNullOrEmpty(stickyNote.Title) || stickyNote.StickyNotes.Any())
                    {
                        StickyNoteManager?.SetStickyNoteTitle(security, stickyNote.Title, false, false);
                    }
                }
            }
            ChangeStickNote();
        }

        /// <summary>
        /// 便签打标的菜单项
        /// </summary>
        /// <returns>菜单项</returns>
        private Border make_StickyNote_label()
        {
            Border border = MakeItemBorder("StickyNoteItemKey");
           
            border.MouseDown += ShowStickNoteLabelWindow;
            return border;
        }


        /// <summary>
        /// Opens nothing itself; the host supplies the behavior through OnClickStickyNoteItem, and
        /// when that is null the click only sends the action.
        /// </summary>
        private void ShowStickNoteLabelWindow(object sender, MouseButtonEventArgs e)
        {
            MarkHelper.SendAction("ClickMenuStickyNoteAction");
            OnClickStickyNoteItem?.Invoke(Securities);
        }

        /// <summary>
        /// 保存打标和便签
        /// </summary>
        public void ChangeStickNote()
        {
            // Each manager is saved only if the base control provides it.
            MarkManager?.Save();
            StickyNoteManager?.Save();
        }

    }

    /// <summary>
    /// 菜单项类型 ：</br>
    /// 0:所有的菜单项;</br>
    /// 1:颜色打标菜单项;</br>
    /// 2:数字打标菜单项;</br>
    /// 4:便签打标菜单项;</br>
    /// 8:取消所有打标菜单项;</br>
    /// 16:打标管理菜单项。</br>
    /// </summary>
    public enum CheckSettingFuncType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,
        
        /// <summary>
        /// 颜色打标
        /// </summary>
        ColorCheckSetting = 1,
        
        /// <summary>
        /// 数字打标
        /// </summary>
        NumberCheckSetting = 2,
        
        /// <summary>
        /// 便签
        /// </summary>
        InsetTextMark = 4,
        
        /// <summary>
        /// 取消所有打标
        /// </summary>
        CancleAllMark = 8,
        
        /// <summary>
        /// 打标管理
        /// </summary>
        MarkManagement = 16
        
        
    }
}
