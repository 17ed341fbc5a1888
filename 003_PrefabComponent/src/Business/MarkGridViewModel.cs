/*
 * Keeps the row collection for a grid of marked securities. It gathers every security that has a
 * number mark, a colour mark or a non-empty sticky note, fetches their names from realtime quotes,
 * and pads the grid with placeholder rows. Manager events update single rows or rebuild the whole
 * list. UI handlers for the checkbox, visibility button and text box write back to the sticky-note
 * manager and keep the selection in step with the header checkbox. Rows are ordered by
 * ColorCheckComparer, and Close detaches the manager handlers and saves sticky notes.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;
using Privotec.UI.Controls;
using Microsoft.International.Converters.PinYinConverter;
using PrefabComponent.Util;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrefabComponent.Business
{
    public class MarkGridViewModel : ControlGridViewModel
    {
        public delegate void SelectNumberChangedHandler(int count);

        public delegate void ShowColorPopupHandler(object sender, System.Windows.Input.MouseButtonEventArgs e, ColumnCreate columnCreate);

        public delegate void ShowNumberPopupHandler(object sender, System.Windows.Input.MouseButtonEventArgs e, ColumnCreate columnCreate);

        public event SelectNumberChangedHandler SelectedNumberChanged;

        public event SelectNumberChangedHandler ShowingMarkNumberChanged;

        public event ShowColorPopupHandler ShowColorPopup;

        public event ShowNumberPopupHandler ShowNumberPopup;

        /// <summary>
        /// Both managers are looked up from the context on every access. The constructor and Close
        /// dereference them without a null check, so the context must supply both interfaces.
        /// </summary>
        protected IMarkManager MarkManager => PrivotecContextHelper.PrivotecContext?.GetInterface<IMarkManager>();
        protected IStickyNoteManager StickyNoteManager => PrivotecContextHelper.PrivotecContext?.GetInterface<IStickyNoteManager>();

        /// <summary>
        /// Treated as flags: SetForeground tests CodeColumn and NameColumn separately.
        /// </summary>
        protected ChangeColumnType ChangeColumnType;
        /// <summary>
        /// Number of real rows, set before placeholder padding; the header checkbox state compares
        /// the selection count against it.
        /// </summary>
        protected int MarkDataModelCount;
        /// <summary>
        /// Real securities in insertion order, one per real row; used for the realtime name request
        /// and for select-all.
        /// </summary>
        private List<Security> securities = new List<Security>();
        /// <summary>
        /// 选中的标的
        /// </summary>
        public HashSet<Security> SelectSecurities { get; private set; } = new HashSet<Security>();

        /// <summary>
        /// 展示的markGridDataModels集合
        /// </summary>
        protected SortableObservableCollection<MarkGridDataModel> markGridDataModels = new SortableObservableCollection<MarkGridDataModel>();

        /// <summary>
        /// Static, so each constructor overwrites it and every instance then uses the provider of
        /// the most recently constructed one.
        /// </summary>
        public static IMarkResourceProvider ResourceProvider;

        public MarkGridViewModel(IMarkResourceProvider resourceProvider, ChangeColumnType changeColumnType = ChangeColumnType.NameColumn)
        {
            ResourceProvider = resourceProvider;
            ChangeColumnType = changeColumnType;

            // These manager events are subscribed in the constructor. Close detaches all of
            // them.
            MarkManager.MarkChanged += MarkManagerOnMarkChanged;
            StickyNoteManager.StickyNoteChanged += StickyNoteManagerOnStickyNoteChanged;
            MarkManager.AllMarkChanged += MarkManagerOnAllMarkChangedHandler;
            // Started without await: the part before the realtime request runs now, and the rest
            // finishes when the request completes.
            UpdateMarkGridModels();
        }

        public void ShowColorPop(object sender, MouseButtonEventArgs e, ColumnCreate columnCreate) => ShowColorPopup?.Invoke(sender, e, columnCreate);

        public void ShowNumberPop(object sender, MouseButtonEventArgs e, ColumnCreate columnCreate) => ShowNumberPopup?.Invoke(sender, e, columnCreate);

        /// <summary>
        /// Counts placeholder rows as well as real ones.
        /// </summary>
        public int GetGridRowNumber() => markGridDataModels.Count();

        private async Task MarkManagerOnAllMarkChanged()
        {
            await UpdateMarkGridModels();
        }

        /// <summary>
        /// The async void wrapper lets the Task-returning rebuild act as an event handler;
        /// UpdateMarkGridModels catches and logs its own exceptions.
        /// </summary>
        private async void MarkManagerOnAllMarkChangedHandler()
        {
            await MarkManagerOnAllMarkChanged();
        }

        private void StickyNoteManagerOnStickyNoteChanged(IReadOnlyList<Security> list)
        {
            foreach (var security in list)
            {
                GetMarkDataModel(security)?.SetVisBtnAndTextBoxColumn(security, StickyNoteManager?.GetStickyNote(security));
            }
        }

        /// <summary>
        /// Refreshes number, colour and sticky-note cells for each changed security that has a row,
        /// then re-sorts because the mark weights may have changed.
        /// </summary>
        private void MarkManagerOnMarkChanged(IReadOnlyList<Security> obj)
        {
            foreach (Security security in obj)
            {
                MarkGridDataModel model = GetMarkDataModel(security);
                model?.SetNumberIconColumn(security, MarkManager?.GetNumberMarkInfo(security));
                model?.SetColorIconColunm(security, MarkManager?.GetColorMarkInfo(security));
                
                model?.SetVisBtnAndTextBoxColumn(security, StickyNoteManager?.GetStickyNote(security));
            }

            SortByColorCheck(true);
        }

        public MarkGridDataModel GetMarkDataModel(Security security)
        {
            // Linear scan that returns null when the security has no row. Placeholder rows all
            // hold Security.BadSecurity.
            return markGridDataModels.FirstOrDefault(item => item.security == security);
        }

        public void TextBoxOnTextChanged(object sender, TextChangedEventArgs e, ColumnCreate columnCreate)
        {
            try
            {
                if (sender is TextBox textBox && textBox.Tag is Security security)
                {
                    MarkGridDataModel model = GetMarkDataModel(security);
                    // Equal text means the change came from the model setting the box, not from
                    // typing, so nothing is written back to the manager.
                    if (model.VisBtnAndTextBoxColumnModel.Text == textBox.Text)//处理Security变化触发的
                    {
                        return;
                    }

                    model.VisBtnAndTextBoxColumnModel.Text = textBox.Text;
                    StickyNoteManager?.SetStickyNoteTitle(model.VisBtnAndTextBoxColumnModel.Security,
                        model.VisBtnAndTextBoxColumnModel.Text, model.VisBtnAndTextBoxColumnModel.IsVisible);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a security with no row, is logged and swallowed.
                PrefabLogger?.Info(ex.ToString());
            }
            

        }

        public void VisBtnOnClick(object sender, RoutedEventArgs e, ColumnCreate columnCreate)
        {
            if (sender is PrivotecIcon closebtn && closebtn.Tag is Security security)
            {
                var model = GetMarkDataModel(security);
                // Toggles visibility, swaps the icon, and stores the existing title together with
                // the new visibility flag.
                model.VisBtnAndTextBoxColumnModel.IsVisible = !model.VisBtnAndTextBoxColumnModel.IsVisible;
                model.VisBtnAndTextBoxColumnModel.IconKey = ResourceProvider.GetVisibleIcon(model.VisBtnAndTextBoxColumnModel.IsVisible);

                var sticky = StickyNoteManager.GetStickyNote(security);
                StickyNoteManager.SetStickyNoteTitle(security, sticky.Title, model.VisBtnAndTextBoxColumnModel.IsVisible);
            }
        }

        public void  CheckColumContentBoxOnCheck(object sender, RoutedEventArgs e, ColumnCreate columnCreate)
        {
            if (sender is CheckBorderCheckBox check && check.Tag is Security security)
            {
                // IsChecked is nullable; an indeterminate state counts as unchecked and removes
                // the security.
                if (check.IsChecked==true)
                {
                    SelectSecurities.Add(security);
                }
                else
                {
                    SelectSecurities.Remove(security);
                }

                // Listeners get the new count before the header checkbox is updated.
                SelectedNumberChanged?.Invoke(SelectSecurities.Count);
                UpdateCheckBoxColumHeader(columnCreate as CheckColumnCreate);
            }
        }

        /// <summary>
        /// All selected checks the header and none unchecks it; anything between sets PartialSelect
        /// and leaves HeaderIsCheckd as it was. For example, 5 rows with 2 selected is partial.
        /// With 0 rows and 0 selected, the first branch matches and the header is checked.
        /// </summary>
        private void UpdateCheckBoxColumHeader(CheckColumnCreate columnCreate)
        {
            if (columnCreate == null)
            {
                return;
            }

            columnCreate.PartialSelect = false;
            if (SelectSecurities.Count==MarkDataModelCount)
            {
                columnCreate.HeaderIsCheckd = true;
            }
            else if (SelectSecurities.Count==0)
            {
                columnCreate.HeaderIsCheckd = false;
            }
            else
            {
                columnCreate.PartialSelect = true;
            }
        }

        /// <summary>
        /// Select-all adds every real security and deselect clears the set. Then every row's
        /// checkbox, including placeholder rows, is set to match.
        /// </summary>
        private void UpdateCheckBoxColumContent(bool isSelectAll, ColumnCreate columnCreate,bool needChangeHeader=true)
        {
            if (isSelectAll)
            {
                foreach (var security in securities)
                {
                    SelectSecurities.Add(security);
                }
            }
            else
            {
                SelectSecurities.Clear();
            }
            SelectedNumberChanged?.Invoke(SelectSecurities.Count);
            foreach (var mark in markGridDataModels)
            {
                GetMarkDataModel(mark.security).CheckBoxColumnModel.IsChecked = isSelectAll;
            }

            UpdateCheckBoxColumHeader(columnCreate as CheckColumnCreate);
        }

        public void  CheckColumHeaderBoxOnCheck(object sender, RoutedEventArgs e, ColumnCreate columnCreate)
        {
            var check = sender as CheckBorderCheckBox;
            // A click on a half-selected header always selects all: the box is forced to checked,
            // the half-selected mark is cleared, and the event is marked handled.
            if (check != null && (bool)check.GetValue(Privotec.UI.Attach.PrivotecInfoElement.HalfSelectedMarkProperty))
            {
                check.IsChecked = true;
                check.SetValue(Privotec.UI.Attach.PrivotecInfoElement.HalfSelectedMarkProperty, false);
                e.Handled = true;
            }

            // A null sender or an unchecked box clears the whole selection.
            UpdateCheckBoxColumContent(check?.IsChecked ?? false, columnCreate, false);
        }

        /// <summary>
        /// Sorts in place, logs the elapsed time, and returns the same collection so it can serve
        /// as a column sort function.
        /// </summary>
        public IEnumerable SortByColorCheck(bool isAscending)
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            markGridDataModels.ParallelSort(new ColorCheckComparer(isAscending));
            stopWatch.Stop();
            PrefabLogger?.Info($"排序使用时间：{stopWatch.ElapsedMilliseconds}");
            return markGridDataModels;
        }

        /// <summary>
        /// Rebuilds all rows from the managers; the current selection is discarded on every
        /// rebuild.
        /// </summary>
        public async Task UpdateMarkGridModels()
        {
            try
            {
                markGridDataModels.Clear();
                SelectSecurities.Clear();
                securities.Clear();
                // If either manager is missing, these values are null and the loops below throw;
                // the catch at the end logs the error.
                var numMark = MarkManager?.GetStockWithNumberMark();
                var colorMark = MarkManager?.GetStockWithColorMark();
                var stickyNote=StickyNoteManager?.GetAllStickyNote();

                foreach (var security in numMark.Keys)
                {
                    // AddSecurityToDataProvider removes duplicates, so a security with both a
                    // number mark and a colour mark gets one row holding both.
                    var s = AddSecurityToDataProvider(security);
                    GetMarkDataModel(s)?.SetNumberIconColumn(s, numMark[security]);
                }

                foreach (var security in colorMark.Keys)
                {
                    var s = AddSecurityToDataProvider(security);
                    GetMarkDataModel(s)?.SetColorIconColunm(s, colorMark[security]);
                }

                foreach (var item in stickyNote)
                {
                    // A sticky note adds a row only if it has a title or at least one note.
                    if (!string.IsNullOrEmpty(item.Title) ||item.StickyNotes.Any())
                    {
                        var s = AddSecurityToDataProvider(item.Security);
                        GetMarkDataModel(s)?.SetVisBtnAndTextBoxColumn(s, StickyNoteManager?.GetStickyNote(s));
                    }
                }

                if (securities.Count != 0)
                {
                    // Only the security name is requested, in one batch for all real securities;
                    // the request is skipped when there are none.
                    var rt = DataAccessor?.ParameterFactory.Realtime.Create(securities, new List<QuoteField> { QuoteFields.security_name });

                    IRealtimeReplyData data = await DataAccessor?.RequestRealtimeDataAsync(rt);

                    foreach (var security in securities)
                    {
                        var markModel = GetMarkDataModel(security);
                        if (markModel != null)
                        {
                            markModel.SetCheckColumn(security);
                            System.Collections.Generic.IDictionary<QuoteField, object> dic = null;
                            // The name column is filled only when the reply contains that
                            // security.
                            if (data?.Data?.TryGetValue(security, out dic) == true)
                            {
                                markModel.SetTextColumn(security, QuoteFields.security_name, dic);
                            }

                            markModel.SetSecurity(security);
                            SetForeground(markModel, security);
                        }
                    }
                }


                // Taken before padding, so it counts real securities only.
                MarkDataModelCount = markGridDataModels.Count;
                ShowingMarkNumberChanged?.Invoke(MarkDataModelCount);

                // Pads the grid to twelve rows: 9 real rows get 3 placeholders, and 15 real rows
                // get none.
                if (MarkDataModelCount < 12)
                {
                    for (int i = 0; i < 12 - MarkDataModelCount; i++)
                    {
                        markGridDataModels.Add(new MarkGridDataModel()
                        {
                             security=Security.BadSecurity
                        });
                    }
                }

                var stopWatch = new Stopwatch();
                stopWatch.Start();
                SortByColorCheck(true);
                stopWatch.Stop();
                // Points the backing field at the rebuilt collection and raises DataCollection so
                // bound views reload.
                dataCollection = markGridDataModels;

                OnPropertyChanged("DataCollection");
            }
            catch (Exception ex)
            {
                PrefabLogger?.Info(ex.ToString());
            }
        }




        /// <summary>
        /// In CodeColumn mode the checkbox column takes the security's colour mark, or null if it
        /// has none. In NameColumn mode the text column uses the StockCode colour scheme; both can
        /// apply.
        /// </summary>
        private void SetForeground(MarkGridDataModel model, Security security)
        {
            if (model==null)
            {
                return;
            }

            if (ChangeColumnType.HasFlag(ChangeColumnType.CodeColumn))
            {
                model.CheckBoxColumnModel.Foreground = MarkManager?.GetColorMarkInfo(security)?.ColorResource; ;
            }

            if (ChangeColumnType.HasFlag(ChangeColumnType.NameColumn))
            {
                model.TextColumnModel.SchemeColorFormat = "StockCode";
            }
        }

        /// <summary>
        /// 将数据展示到控件上
        /// </summary>
        /// <param name="security"></param>
        /// <returns></returns>
        private Security AddSecurityToDataProvider(Security security)
        {
            // Returns the security unchanged in both cases, so callers can chain the row lookup.
            if (markGridDataModels.Any(item=>item.security==security))
            {
                return security;
            }
            markGridDataModels.Add(new MarkGridDataModel()
            {
                security = security
            });

            // Kept in step with the real rows so the realtime request and select-all see each
            // security once.
            securities.Add(security);
            return security;
        }

        /// <summary>
        /// 关闭窗口触发
        /// </summary>
        public void Close()
        {
            //取消标的订阅和引用
            MarkManager.MarkChanged -= MarkManagerOnMarkChanged;
            MarkManager.AllMarkChanged -= MarkManagerOnAllMarkChangedHandler;
            StickyNoteManager.StickyNoteChanged -= StickyNoteManagerOnStickyNoteChanged;
            // Sticky notes are saved after the handlers are detached.
            StickyNoteManager?.Save();
        }
    }

    /// <summary>
    /// 标记管理的比较器
    /// 排序规则
    /// 1、将颜色下标转换为正排序 ,即-1,取消颜色标识为 无色标识
    /// 2、将数字的取反 转换为正排序，-1取消数字标识为 无数字标识
    /// 3、权重大的在前，如果相等按名称全拼排序。
    /// </summary>
    public class ColorCheckComparer : IComparer<MarkGridDataModel>
    {
        private bool isAscending = true;

        public ColorCheckComparer(bool isAscending)
        {
            this.isAscending = isAscending;
        }
        /// <summary>
        /// Sorts by weight, higher first. Colour weight w gives (10-w)*1000 and number weight n
        /// gives (10-n)*10, with -1 giving 0 for each. For example, colour 2 and number 3 give
        /// 8000+70 = 8070, which sorts before colour 3 with no number (7000). Rows with equal
        /// weight are ordered by the spelling of their names.
        /// </summary>
        public int Compare(MarkGridDataModel x, MarkGridDataModel y)
        {
            int x_number = x.NumberIconColumn.SortWeight;//数字标识权重
            int y_number = y.NumberIconColumn.SortWeight;//数字标识权重

            int x_color = x.ColorIconColumn.SortWeight;
            int y_color = y.ColorIconColumn.SortWeight;

            int x_weight = (x_color!= -1? (10 - x_color) : 0)*1000 + (x_number != -1 ? (10 - x_number) : 0) * 10;
            int y_weight = (y_color!= -1? (10 - y_color) : 0)*1000 + (y_number != -1 ? (10 - y_number) : 0) * 10;


            if (x_weight == y_weight)
            {
                string stringA = GetSecurityNameFullSpell(x);
                string stringB = GetSecurityNameFullSpell(y);
                return string.Compare(stringA, stringB);
            }
            else
            {
                if (x_weight > y_weight)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        private string GetSecurityNameFullSpell(MarkGridDataModel x)
        {
            if (x.TextColumnModel?.FieldToValue?.TryGetValue(QuoteFields.security_name, out object obj) == true && !string.IsNullOrEmpty(obj.ToString()))
            {
                return GetFullSpell(obj.ToString());
            }
            // Rows without a name compare as this lower-case string against upper-case spellings,
            // which under culture-aware comparison generally places them after named rows of equal
            // weight.
            return "zzzzzzz";
        }

        /// <summary>
        /// Despite its name, this builds initials: whitespace is dropped, full-width ASCII is
        /// mapped to normal ASCII, and other non-Chinese characters are kept as they are. Each
        /// Chinese character becomes the first letter of its first pinyin. The result is
        /// upper-cased, so "中国 A" gives "ZGA". The dictionary caches conversions only within one
        /// call.
        /// </summary>
        internal static string GetFullSpell(string strChinese)
        {
            ConcurrentDictionary<char, char> dict = new ConcurrentDictionary<char, char>();
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < strChinese.Length; i++)
            {
                char charToConvert = strChinese[i];
                if (!char.IsWhiteSpace(charToConvert))
                {
                    // The range 0xFF01–0xFF5E holds the full-width forms of ASCII 0x21–0x7E;
                    // subtracting 0xFEE0 maps, for example, a full-width 'A' to 'A'.
                    if (charToConvert > 65280 && charToConvert < 65375)
                    {
                        charToConvert = (char)(charToConvert - 65248);
                    }

                    if (dict.ContainsKey(charToConvert))
                    {
                        stringBuilder.Append(dict[charToConvert]);
                    }
                    else if (!ChineseChar.IsValidChar(charToConvert))
                    {
                        dict[charToConvert] = charToConvert;
                        stringBuilder.Append(charToConvert);
                    }
                    else
                    {
                        var spell = GetSpell(charToConvert)[0];
                        dict[charToConvert] = spell;
                        stringBuilder.Append(spell);
                    }
                }
            }
            return stringBuilder.ToString().ToUpper();
        }

        private static string GetSpell(char chr)
        {
            ChineseChar chineseChar = new ChineseChar(chr);

            if (chineseChar.Pinyins.Count > 0 && chineseChar.Pinyins[0].Length > 0)
            {
                string str = chineseChar.Pinyins[0].ToString();
                // The library's pinyin strings end in a tone digit, as in "ZHONG1", which is cut
                // off here.
                return str.Substring(0, str.Length - 1);
            }
            return string.Empty;
        }
    }
    /// <summary>
    /// Sorting writes each position back through the indexer, which raises a Replace notification
    /// per item instead of rebuilding the collection.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort(IComparer<T> comparison)
        {
            var sorted = this.ToList();

            sorted.Sort(comparison);
            for (int i = 0; i < sorted.Count; i++)
            {
                base[i] = sorted[i];
            }
        }


        public void ParallelSort(IComparer<T> comparison)
        {
            // Uses a PLINQ OrderBy with the given comparer, then copies the result back position
            // by position as Sort does.
            var sorted = this.ToList().AsParallel().OrderBy(x => x, comparison).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                base[i] = sorted[i];
            }
        }
    }
}
