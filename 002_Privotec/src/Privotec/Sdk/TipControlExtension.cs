/*
 * Helpers that build a MildTip anchored to a target element, set whichever of direction, text or
 * text key, icon, close behaviour, owner windows and offset each variant needs, then open the tip
 * and return it to the caller. Text-key variants set TextKey, while the others pass literal Text,
 * and an absent offset becomes (0, 0). ShowNote fills a BubbleWrapper from the last entry of a
 * security's sticky notes. It builds a title from the name and a cleaned timestamp, caps the body
 * length and then shows the bubble.
 */
using Privotec.Context;
using Privotec.Core.Protocols;
using Privotec.LayoutManager;
using Privotec.LayoutManager.Interface;
using Privotec.UI;
using Privotec.UI.Attach;
using Privotec.UI.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Privotec.Sdk
{
    public static class TipControlExtension
    {
        /// <summary>
        /// 默认显示位置
        /// </summary>
        public static MildTip ShowDefaultTip(FrameworkElement targetUI, DirectionType direction, TipIconType tipIconType, string textKey, (double, double)? offset = null, BubbleCloseType closeType = BubbleCloseType.WithTargetVisible | BubbleCloseType.WithLostFocus)
        {
            // Passes the string as TextKey, whereas ShowDefaultTipByText passes it as display
            // Text.
            MildTip tip = new MildTip(targetUI)
            {
                DirectionType = direction,
                TextKey = textKey,
                TipTypeKey = tipIconType,
                CloseType = closeType
            };
            // Offset is assigned after construction but before OpenTip; a missing offset resolves
            // to (0, 0).
            tip.Offset = GetOffset(offset);
            tip.OpenTip();
            return tip;
        }

        public static Window GetFloatLayoutParentWindow(IDockingWidget dockingWidget)
        {
            // Asks the layout factory's singleton floating dock center for the window that hosts
            // the widget's floating content.
            return LayoutCenterFactory.Instance.GetSingletonCenter<IFloatingDockCenter>().GetFloatLayoutContentParentWindow(dockingWidget);
        }

        /// <summary>
        /// 默认显示位置
        /// </summary>
        public static MildTip ShowDefaultTipUseWindow(FrameworkElement targetUI, DirectionType direction, TipIconType tipIconType, string textKey, Window tipOwnerWindow)
        {
            // Neither Offset nor CloseType is set here, so both keep MildTip's own defaults.
            MildTip tip = new MildTip(targetUI)
            {
                DirectionType = direction,
                TextKey = textKey,
                TipTypeKey = tipIconType,
                TipOwnerWindow = tipOwnerWindow
            };
            tip.OpenTip();
            return tip;
        }

        /// <summary>
        /// 默认显示位置
        /// </summary>
        public static MildTip ShowDefaultTipByText(FrameworkElement targetUI, DirectionType direction, TipIconType tipIconType, string text, (double, double)? offset = null, BubbleCloseType closeType = BubbleCloseType.WithTargetVisible | BubbleCloseType.WithLostFocus)
        {
            MildTip tip = new MildTip(targetUI)
            {
                DirectionType = direction,
                Text = text,
                TipTypeKey = tipIconType,
                CloseType = closeType
            };
            tip.Offset = GetOffset(offset);
            tip.OpenTip();
            return tip;
        }

        /// <summary>
        /// Example: null gives (0, 0), and (4, -2) is returned unchanged.
        /// </summary>
        private static (double, double) GetOffset((double, double)? offset)
        {
            if (!offset.HasValue)
            {
                return (0, 0);
            }
            return offset.Value;
        }

        /// <summary>
        /// 拥有者和挂载逃逸附加属性的窗口是同一窗口
        /// </summary>
        public static MildTip ShowOnlyButtonTipUseOneWindow(FrameworkElement targetUI, DirectionType direction, Window ownerWindow, Button operationButton, BubbleCloseType closeType = BubbleCloseType.WithTargetInVisibleTree)
        {
            // Sets no text, text key or icon; the tip carries the given button. By default it
            // closes by WithTargetInVisibleTree rather than the visible/lost-focus pair the other
            // helpers default to.
            MildTip tip = new MildTip(targetUI)
            {
                TipOwnerWindow = ownerWindow,
                DirectionType = direction,
                OperationButton = operationButton,
                CloseType = closeType,
            };
            tip.OpenTip();
            return tip;
        }

        /// <summary>
        /// 拥有者和挂载逃逸附加属性的窗口是同一窗口
        /// </summary>
        public static MildTip ShowDefaultTipUseOneWindow(FrameworkElement targetUI, DirectionType direction, TipIconType tipIconType, string text, Window tipOwnerWindow)
        {
            MildTip tip = new MildTip(targetUI)
            {
                DirectionType = direction,
                Text = text,
                TipTypeKey = tipIconType,
                TipOwnerWindow = tipOwnerWindow,
            };
            tip.OpenTip();
            return tip;
        }

        /// <summary>
        /// 拥有者和挂载逃逸附加属性的窗口不是同一窗口
        /// </summary>
        public static MildTip ShowOnlyButtonTipUseDifferentWindow(FrameworkElement targetUI, DirectionType direction, TipIconType tipIconType, string text, Window ownerWindow, Window targetWindow, (double, double)? offset = null, BubbleCloseType closeType = BubbleCloseType.WithTargetVisible | BubbleCloseType.WithLostFocus)
        {
            // Sets both TipOwnerWindow and TargetUIParentWindow, for a target whose window differs
            // from the tip's owner. Here Offset is resolved inside the initializer.
            MildTip tip = new MildTip(targetUI)
            {
                TipOwnerWindow = ownerWindow,
                TargetUIParentWindow = targetWindow,
                DirectionType = direction,
                Text = text,
                TipTypeKey = tipIconType,
                CloseType = closeType,
                Offset = GetOffset(offset)
            };
            tip.OpenTip();
            return tip;
        }

        /// <summary>
        /// 展示贴子，自动弹出
        /// </summary>
        public static void ShowNote(this BubbleWrapper bubbleWrapper, SecurityStickyNote stickyNote, string securityName)
        {
            // A null note shows nothing. A null or empty securityName skips the title, but fonts
            // and text are still set and the bubble is still shown.
            if (stickyNote == null) return;
            if (!string.IsNullOrEmpty(securityName))
            {
                // Only the last note feeds both title and body. With no notes LastOrDefault is
                // null, so no title or text is set, yet ShowNow is still called.
                var lastSticyNote = stickyNote.StickyNotes.LastOrDefault();
                if (!string.IsNullOrEmpty(lastSticyNote?.TimeStamp))
                {
                    var timestamp = stickyNote.StickyNotes.LastOrDefault()?.TimeStamp;
                    if (timestamp == null)
                    {
                        return;
                    }
                    (string normal, string end) amTag = ("上午", "下午");
                    // Only the first occurrence of each of the two time-of-day markers is removed;
                    // a timestamp containing neither is left unchanged.
                    int index = timestamp.IndexOf(amTag.normal);
                    if (index > -1)
                    {
                        timestamp = timestamp.Remove(index, amTag.normal.Length);
                    }
                    index = timestamp.IndexOf(amTag.end);
                    if (index > -1)
                    {
                        timestamp = timestamp.Remove(index, amTag.end.Length);
                    }
                    // The title takes the form name(timestamp).
                    bubbleWrapper.SetTitle($"{securityName}({timestamp})");
                }
            }
            bubbleWrapper.ContentFontSize = FontKeys.Normal;
            bubbleWrapper.TitleFontSize = FontKeys.Smaller;
            var content = stickyNote.StickyNotes.LastOrDefault()?.Content;
            if (!string.IsNullOrEmpty(content))
            {
                // Content longer than 1000 characters is cut to its first 999. For example, 1500
                // characters become 999, while exactly 1000 are kept whole.
                bubbleWrapper.SetText(content.Length > 1000 ? content.Substring(0, 999) : content);
            }
            // Called even when neither a title nor text was set above.
            bubbleWrapper.ShowNow();
        }
    }
}
