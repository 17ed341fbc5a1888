/*
 * Static helper that builds the display icon used by every plugin creator in these files. All
 * panels therefore share one icon style and differ only by drawing key.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// 插件帮助类
    /// </summary>
    internal static class PluginHelper
    {
        /// <summary>
        /// 获取公司版权
        /// </summary>
        public static readonly string CopyrightText = "Sample Vendor Co., Ltd.";

        /// <summary>
        /// 获取插件图标
        /// </summary>
        /// <param name="drawingKey"></param>
        /// <returns></returns>
        public static PrivotecIconConst CreatePluginDisplayIcon(string drawingKey)
        {
            // Each call returns a new icon object with its own shadow effect. The icon is 64 by
            // 48, proportionally sized and drawn unstretched, with a black drop shadow cast at 315
            // degrees, which is toward the lower right in WPF, at depth 6.
            return new PrivotecIconConst(drawingKey)
            {
                SizePattern = IconSizePattern.Prop,
                Width = 64,
                Height = 48,
                Stretch = Stretch.None,
                Effect = new DropShadowEffect()
                {
                    Color = Colors.Black,
                    Direction = 315,
                    ShadowDepth = 6,
                    Opacity = OpacityKeys.Opacity3,
                }
            };
        }
    }
}
