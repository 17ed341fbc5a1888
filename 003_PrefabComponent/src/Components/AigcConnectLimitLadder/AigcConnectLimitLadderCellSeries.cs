/*
 * Renders one ladder cell into this DrawingVisual, filling from the right edge in a fixed order:
 * warning icon, numbered marker, sticky-note marker, sticky-note title, each one shrinking the
 * width left over. The cell text is then drawn at the left in whatever width remains. Warning,
 * mark and sticky-note state come from interfaces fetched from the shared context on every call.
 * The icon areas are exposed as WarnRect and MarkRect, and any stage that leaves too little room
 * closes the context and stops drawing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privotec.Context;
using Privotec.Context.Misc;
using Privotec.Core;
using Privotec.UI;
using PrefabComponent.Util;

namespace PrefabComponent.Components.AigcConnectLimitLadder;

/// <summary>
///     一个单元格绘制的专属类
/// </summary>
internal class AigcConnectLimitLadderCellSeries : DrawingVisual
{
    //名称符号
    private static readonly FormattedText EllipsisText =
        Theme.Fonts.MakeFormattedText("...", Theme.Brushes[BrushKeys.C2], Theme.Fonts[FontKeys.Normal]);

    /// <summary>
    ///     标注所占的区域
    /// </summary>
    public Rect MarkRect { get; set; }

    /// <summary>
    ///     告警消息图标
    /// </summary>
    public Rect WarnRect { get; set; }

    /// <summary>
    ///     图标类型
    /// </summary>
    public ImageType ImageType { get; set; }

    /// <summary>
    /// Both keys are Theme.Drawings entries; AbleKey is also used for the unread-warning icon.
    /// </summary>
    private readonly string AbleKey = "DrawingGroup.NewAlertAble";
    private readonly string DisAbleKey = "DrawingGroup.NewAlertDisAble";
    /// <summary>
    /// Persists across DoPlot calls: for unread warnings, repeated redraws alternate between
    /// skipping and drawing the icon.
    /// </summary>
    private bool hasWarnIcon = true;

    /// <summary>
    ///     绘制
    /// </summary>
    /// <param name="text"></param>
    /// <param name="ForegroudKey"></param>
    /// <param name="security"></param>
    /// <param name="rect"></param>
    public void DoPlot(string text, string ForegroudKey, Security security, Rect rect)
    {
        // Each call replaces the visual's previous content, so an empty text leaves the cell
        // blank.
        var dc = RenderOpen();
        if (string.IsNullOrEmpty(text))
        {
            dc.Close();
            return;
        }

        //计算可以显示的区域
        var width = rect.Width;

        #region  绘制WarnRect

        var context = PrivotecContextHelper.PrivotecContext.GetInterface<IStockWarnManager>();
        // Reset each call so a cell without warnings reports a zero-size area instead of a stale
        // one.
        WarnRect = new Rect(0, 0, 0, 0);

        if (context != null && (context.IsWarningListContains(security) || context.IsNotReadWarningListContains(security) ||
            context.IsCloudWarnContains(security)))
        {
            // 12x14 icon placed 14 px in from the right edge; for a 30 px high cell, y = (int)14 /
            // 2 + 2 = 9.
            WarnRect = new Rect(width - 14, (int)(rect.Height - 16) / 2 + 2, 12, 14);
            // The computed choice is written back to ImageType, so later calls skip this
            // resolution.
            if (ImageType == ImageType.CalcAbleOrDisAbleIndex)
                ImageType = context.IsHasAbleWarn(security) ? ImageType.AbleIndex : ImageType.DisAbleIndex;

            if (ImageType == ImageType.NotReadIndex && context.IsNotReadWarningListContains(security))
            {
                if (hasWarnIcon)
                    hasWarnIcon = false;
                else
                {
                    var warnImage = Theme.Drawings[AbleKey];
                    dc.DrawImage(warnImage, WarnRect);
                    hasWarnIcon = true;
                }
            }
            else if (ImageType == ImageType.DisAbleIndex && context.IsCloudWarnContains(security))
            {
                var warnImage = Theme.Drawings[DisAbleKey];
                dc.DrawImage(warnImage, WarnRect);
            }
            else if (ImageType == ImageType.AbleIndex && context.IsCloudWarnContains(security))
            {
                var warnImage = Theme.Drawings[AbleKey];
                dc.DrawImage(warnImage, WarnRect);
            }

            // The 16 px slot is reserved even when no icon was drawn, keeping later elements in
            // place.
            width -= 16;
        }

        if (width <= 0)
        {
            dc.Close();
            return;
        }

        #endregion

        #region 绘制添加标记区域

        var numberMark = PrivotecContextHelper.PrivotecContext.GetInterface<IMarkManager>()?.GetNumberMarkInfo(security);
        MarkRect = new Rect(0, 0, 0, 0);
        if (numberMark != null)
        {
            // The mark value is zero-based: a value of 0 selects NewMarker1.
            var image1 = Theme.Drawings[$"DrawingGroup.NewMarker{numberMark.Value + 1}"];
            // Sits left of the warning slot: a 200 px cell with a warning gives width 184 and x =
            // 171.
            MarkRect = new Rect(width - 13, (int)(rect.Height - 16) / 2 + 2, 10, 14);
            dc.DrawImage(image1, MarkRect);
            width -= 16;
        }

        // Later stages need more than 16 px left, not just a positive width.
        if (width - 16 <= 0)
        {
            dc.Close();
            return;
        }

        #endregion

        #region 绘制是否有对应的贴纸

        var stickyNote = PrivotecContextHelper.PrivotecContext.GetInterface<IStickyNoteManager>()?.GetStickyNote(security);
        // The "T" marker appears only when the title is visible but empty and the note has
        // entries; it overwrites MarkRect.
        if (stickyNote?.TitleVisible == true)
            if (string.IsNullOrEmpty(stickyNote?.Title) && stickyNote?.StickyNotes.Any() == true)
            {
                var image2 = Theme.Drawings["DrawingGroup.NewMarkerT"];
                MarkRect = new Rect(width - 13, (int)(rect.Height - 16) / 2 + 2, 10, 14);
                dc.DrawImage(image2, MarkRect);
                width -= 16;
            }
        #endregion

        #region 绘制贴纸文本

        if (width - 16 <= 0)
        {
            dc.Close();
            return;
        }

        if (stickyNote?.TitleVisible == true)
            if (!string.IsNullOrEmpty(stickyNote?.Title))
            {
                var formattext =
                    Theme.Fonts.MakeFormattedText(stickyNote?.Title, Theme.Brushes[BrushKeys.DataFieldValue],
                        Theme.Fonts.Smallest);
                // The title is right-aligned in the remaining width and never wider than that
                // width.
                formattext.MaxTextWidth = Math.Min(width, formattext.Width);
                formattext.MaxTextHeight = rect.Height;
                var textY = (int)(rect.Height - formattext.Height) / 2;
                var point = new Point(width - formattext.Width, textY);
                dc.DrawText(formattext, point);
                // MarkRect ends up describing the last element drawn: marker or title.
                MarkRect = new Rect(point, new Size(formattext.Width, formattext.Height));
                width -= formattext.Width;
            }

        #endregion

        // Room for the ellipsis is reserved before the main text width is set.
        width -= EllipsisText.Width;
        if (width <= 0)
        {
            dc.Close();
            return;
        }

        var formatText = Theme.Fonts.MakeFormattedText(text, Theme.Brushes[ForegroudKey], Theme.Fonts[FontKeys.Normal]);
        // With MaxTextWidth set, text longer than the remaining width is cut and ends in an
        // ellipsis.
        formatText.Trimming = TextTrimming.CharacterEllipsis;
        formatText.MaxTextWidth = width;
        formatText.MaxTextHeight = rect.Height;

        // Main text starts at x = 0 and is vertically centred in the cell.
        if (width > 0) dc.DrawText(formatText, new Point(0, (rect.Height - formatText.Height) / 2));
        dc.Close();
    }
}
