/*
 * Draws one tree-map node into a given rectangle using layout already stored in IconNodeInfo,
 * doing no placement beyond centering inside those rectangles. Render fills the background, then
 * draws the icon, name and value only where their rectangles are not Rect.Empty, with the icon
 * also gated by IsShowIcon. Without an image, the icon area shows IconNodeInfo's icon text, on a
 * translucent circle when there is room.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Privotec.UI;
using PrefabComponent.Model;
using PrefabComponent.Util;

namespace PrefabComponent.UI
{
    public class IconNodeRenderer
    {
        public bool IsShowIcon { get; set; }

        public IconNodeInfo IconNodeInfo { get; set; } = new IconNodeInfo();

        /// <summary>
        /// A node whose IsShowNode is false gets nothing drawn, not even its background.
        /// </summary>
        public void Render(DrawingContext drawingContext, Rect rect, TreeNode<IconNodeViewModel> treeNode, Brush backgroundColor)
        {
            if (!treeNode.Value.NodeModel.IsShowNode)
            {
                return;
            }

            var nameFormattedText = IconNodeInfo.FormattedNameText.GetFormattedText();
            var valueFormattedText = IconNodeInfo.FormattedValueText.GetFormattedText();

            drawingContext.DrawRectangle(backgroundColor, null, rect);

            if (IsShowIcon && IconNodeInfo.IconRect != Rect.Empty)
            {
                DrawIcon(drawingContext, IconNodeInfo.IconRect);
            }

            if (IconNodeInfo.NameRect != Rect.Empty)
            {
                DrawText(drawingContext, nameFormattedText, IconNodeInfo.NameRect);
            }

            if (IconNodeInfo.ValueRect != Rect.Empty)
            {
                DrawText(drawingContext, valueFormattedText, IconNodeInfo.ValueRect);
            }
        }

        /// <summary>
        /// An image is scaled by the smaller of the two ratios and centered: a 64×32 image in a
        /// 40×40 rect gets scale 0.625 and is drawn 40×20, 10 below the rect's top.
        /// </summary>
        private void DrawIcon(DrawingContext drawingContext, Rect rect)
        {
            if (IconNodeInfo.NodeIcon != null)
            {
                // 计算缩放比例以适应矩形
                double widthRatio = rect.Width / IconNodeInfo.NodeIcon.Width;
                double heightRatio = rect.Height / IconNodeInfo.NodeIcon.Height;

                // 确保图像在矩形内并且尽可能地大
                double scale = Math.Min(widthRatio, heightRatio);

                // 应用计算出的缩放比例
                double scaledIconWidth = IconNodeInfo.NodeIcon.Width * scale;
                double scaledIconHeight = IconNodeInfo.NodeIcon.Height * scale;

                double startX = rect.X + (rect.Width - scaledIconWidth) / 2;
                double startY = rect.Y + (rect.Height - scaledIconHeight) / 2;

                Rect drawRect = new Rect(startX, startY, scaledIconWidth, scaledIconHeight);

                drawingContext.DrawImage(IconNodeInfo.NodeIcon, drawRect);
            }
            else if (IconNodeInfo.FormattedIconText != null)
            {
                // A null FormattedText counts as zero size, putting the text point at the rect's
                // center.
                double textWidth = IconNodeInfo.FormattedIconText.GetFormattedText()?.Width ?? 0;
                double textHeight = IconNodeInfo.FormattedIconText.GetFormattedText()?.Height ?? 0;

                // Cloning gives a modifiable copy, so lowering its opacity leaves the shared theme
                // brush unchanged.
                var brush = Theme.Brushes[BrushKeys.Gray1].Clone();
                brush.Opacity = 0.3;

                double padding = 4;
                var startX = rect.X + (rect.Width - textWidth) / 2;
                var startY = rect.Y + (rect.Height - textHeight) / 2;

                var centerX = startX + textWidth / 2;
                var centerY = startY + textHeight / 2;

                // This value is passed as both radii of DrawEllipse, so the circle spans the
                // larger text side plus 4: 20×14 text gives 12, a 24-wide circle reaching 2 past
                // the text on each side.
                var diameter = (Math.Max(textWidth, textHeight) + padding) / 2;

                var ellipseLeft = centerX - diameter;

                // Only the left edge is tested; when the circle would touch or cross the rect's
                // left side, the text is drawn without it.
                if (ellipseLeft <= rect.Left)
                {
                    drawingContext.DrawText(IconNodeInfo.FormattedIconText.GetFormattedText(), new Point(startX, startY));
                }
                else
                {
                    drawingContext.DrawEllipse(brush, null, new Point(centerX, centerY), diameter, diameter);
                    drawingContext.DrawText(IconNodeInfo.FormattedIconText.GetFormattedText(), new Point(startX, startY));
                }

            }
        }

        /// <summary>
        /// Text is never clipped or shrunk: it is centered when it fits the rect both ways, and
        /// skipped when too big, null, or of zero width or height.
        /// </summary>
        private void DrawText(DrawingContext drawingContext, FormattedText formattedText, Rect rect)
        {
            if (formattedText == null)
            {
                return;
            }

            double textWidth = formattedText.Width;
            double textHeight = formattedText.Height;

            if (textWidth == 0 || textHeight == 0)
            {
                return;
            }

            // 检查文本是否能完全适应给定的矩形区域
            if (textWidth <= rect.Width && textHeight <= rect.Height)
            {
                // 计算文本的绘制起始位置以确保它在矩形中居中
                double startX = rect.X + (rect.Width - textWidth) / 2;
                double startY = rect.Y + (rect.Height - textHeight) / 2;

                // 绘制文本
                drawingContext.DrawText(formattedText, new Point(startX, startY));
            }
        }
    }
}
