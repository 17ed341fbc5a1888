/*
 * Describes styled text runs and holds them in a bulk collection that is replaced wholesale on the
 * UI dispatcher.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System;
using System.Collections.Generic;
using System.Windows;
using Privotec.UI;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One styled run of text: normal weight, size 12 and brush key C1 unless set otherwise.
    /// </summary>
    public class RichTextRunViewModel
    {
        public String Text { get; set; }
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public Double FontSize { get; set; } = 12;

        public String ForegroundBrushKey { get; set; }= BrushKeys.C1;
    }

    
    public partial class RichTextBlockViewModel:ObservableObject
    {
        [ObservableProperty]
        BulkObservableCollection<RichTextRunViewModel> richTextRuns = new BulkObservableCollection<RichTextRunViewModel>();

        /// <summary>
        /// 重置数据源
        /// </summary>
        /// <param name="newRichTextRuns"></param>
        public void UpdateData(List<RichTextRunViewModel> newRichTextRuns)
        {
            // BeginInvoke queues the replacement on the UI thread and returns at once, so callers
            // on other threads never see a half-updated list.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                RichTextRuns.ReplaceRange(newRichTextRuns);
            }));
        }

    }
}
