/*
 * Builds the column set for the mark-management grid and keeps row colours in step with mark
 * changes. The constructor turns each column config into a new column instance and sets its
 * localized header key. It wires the column's UI events to handlers on the base view model, then
 * subscribes to batch mark changes. Only config names that the factory provider maps to a non-null
 * type produce a column. BatchMarkChanged updates the rows of changed securities: in code-column
 * mode it recolours the checkbox column, otherwise it reassigns the name column's field
 * dictionary.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Reponse;
using PrefabComponent.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Privotec.Context;

namespace PrefabComponent.Business
{
    public class MarkManagementGridViewModel : MarkGridViewModel
    {
        /// <summary>
        /// The base constructor runs first with NameColumn, subscribes its own handlers and starts
        /// loading rows. The configured ChangeColumnType is assigned only after that, so it affects
        /// later refreshes and BatchMarkChanged.
        /// </summary>
        public MarkManagementGridViewModel(CreateMarkGridDataModel createModel) : base(MarkHelper.ResourceProvider, ChangeColumnType.NameColumn)
        {
            InitColumns(createModel.MarkGridColumnsConfig);
            ChangeColumnType = createModel.changeColumnType;
            // A sort request on the colour-icon column calls SortByColorCheck, which reorders the
            // whole row collection by mark weight and then by name spelling.
            sortFuncs["ColorIconColumn"] = new Func<bool, IEnumerable>(SortByColorCheck);
            // This handler runs alongside the base class's MarkChanged handler, which already
            // refreshes each row's icons and re-sorts the rows.
            MarkManager.MarkChanged += BatchMarkChanged;
        }


        /// <summary>
        /// Creates one column per recognised config entry, keeping config order, and publishes the
        /// result as the grid's column provider.
        /// </summary>
        private void InitColumns(List<ColumnCreate> markGridColumnsConfig)
        {
            List<ColumnCreate> resultColumnTamplateModels = new List<ColumnCreate>();
            foreach (ColumnCreate tempColumnModel in markGridColumnsConfig)
            {
                string tamplateType = tempColumnModel.ColumnName;
                // Names with no provider entry, or mapped to null, are skipped and produce no
                // column.
                if (ControlGridColumnFactory.ColumnTemplateModelProvider.TryGetValue(tamplateType, out var type) && type != null)
                {
                    var markResource = MarkHelper.ResourceProvider;
                    var markGridColumn = Activator.CreateInstance(type) as ColumnCreate;
                    switch (tamplateType)
                    {
                        case nameof(PrivotecCheckBoxColumn):
                            // The header key is set on the config entry, not on the new instance;
                            // both are then passed to ColumnCreate.Clone below.
                            tempColumnModel.ColumnHeaderKey = markResource?.GetColumnHeader("MarkManagerment.Code");
                            //选择框列
                            CheckColumnCreate checkColumn = markGridColumn as CheckColumnCreate;
                            checkColumn.ContentChecked += CheckColumContentBoxOnCheck;
                            checkColumn.HeaderChecked += CheckColumHeaderBoxOnCheck;
                            // The column starts enabled only if rows already exist. The handler
                            // below then follows every later ShowingMarkNumberChanged, so the
                            // select-all checkbox is disabled whenever no marked security is
                            // shown.
                            checkColumn.Enabled = MarkDataModelCount > 0;

                            ShowingMarkNumberChanged += (count) =>
                            {
                                checkColumn.Enabled = count > 0;
                            };

                            break;

                        case nameof(PrivotecIconConstColumn):
                            //数字标记
                            tempColumnModel.ColumnHeaderKey = markResource?.GetColumnHeader("MarkManagerment.NumberMark");
                            (markGridColumn as IconConstColumnCreate).ContentMouseUp += (sender, e, columnTempalte) =>
                            {
                                ShowNumberPop(sender, e, columnTempalte);
                            };
                            break;
                        // This case matches a constant name from the factory, not a type name.
                        case ControlGridColumnFactory.FixPathIconConstColumn:
                            //颜色标记
                            tempColumnModel.ColumnHeaderKey = markResource?.GetColumnHeader("MarkManagerment.ColorMark");
                            (markGridColumn as IconColumnCreate).ContentMouseUp += (sender, e, columnTempalte) =>
                            {
                                ShowColorPop(sender, e, columnTempalte);
                            };
                            break;
                        case nameof(PrivotecVisBtnAndTextBoxColumn):
                            //描述
                            tempColumnModel.ColumnHeaderKey = markResource?.GetColumnHeader("MarkManagerment.TextMark");
                            VisBtnAndTextColumnCreate visBtnAndTextColumn = markGridColumn as VisBtnAndTextColumnCreate;
                            visBtnAndTextColumn.VisBtnOnClick += VisBtnOnClick;
                            visBtnAndTextColumn.TextBoxOnTextChanged += TextBoxOnTextChanged;
                            break;
                        case nameof(PrivotecTextColumn):
                            //代码+名称代码列
                            tempColumnModel.ColumnHeaderKey = markResource?.GetColumnHeader("MarkManagerment.Name");
                            break;
                        default:
                            break;
                    }

                    resultColumnTamplateModels.Add(markGridColumn);
                    // Clone receives the config entry, now carrying its header key, together with
                    // the new instance whose events are already wired.
                    ColumnCreate.Clone(tempColumnModel, ref markGridColumn);
                }
            }
            DataGridColumnsProvider = resultColumnTamplateModels;
        }

        /// <summary>
        /// Refreshes the appearance of each changed security's row; an empty batch does nothing.
        /// </summary>
        private void BatchMarkChanged(IReadOnlyList<Security> list)
        {
            if (list.Count <= 0)
            {
                return;
            }

            // The colour is read only from the first security and applied to every row in the
            // batch.
            var colorMark = MarkManager.GetColorMarkInfo(list.First());
            foreach (var security in list)
            {
                var model = GetMarkDataModel(security);
                if (model != null)
                {
                    if (ChangeColumnType == ChangeColumnType.CodeColumn)
                    {
                        if (colorMark!=null)
                        {
                            model.CheckBoxColumnModel.Foreground = colorMark.ColorResource;
                        }
                        else
                        {
                            // When the first security has no colour mark, the foreground comes
                            // from check_number_color_list at CancelColorMarkIndex.
                            model.CheckBoxColumnModel.Foreground = MarkHelper.check_number_color_list(MarkHelper.CancelColorMarkIndex);
                        }
                    }
                    else
                    {
                        // Assigning an empty dictionary and then the saved one leaves the data
                        // unchanged. It still passes the FieldToValue setter twice, so any change
                        // handling behind that setter sees a new value.
                        Dictionary<Privotec.Core.Field, object> dict = model.TextColumnModel.FieldToValue;
                        model.TextColumnModel.FieldToValue = new Dictionary<Field, object>();
                        model.TextColumnModel.FieldToValue = dict;
                    }
                }
            }
        }


    }

    /// <summary>
    /// 标记管理Grid的列生成参数
    /// </summary>
    public class CreateMarkGridDataModel
    {
        /// <summary>
        /// 生成的列模型
        /// </summary>
        public List<ColumnCreate> MarkGridColumnsConfig { get; set; }
        /// <summary>
        /// 换行的列模型
        /// </summary>
        public ChangeColumnType changeColumnType { get; set; }
    }

    /// <summary>
    /// 标记管理所需要的标头
    /// </summary>
    public partial class MarkGridManagementStyleModel
    {
        /// <summary>
        /// Empty keys and NaN sizes are the defaults used when a caller sets none of these values.
        /// </summary>
        public string GridHeaderBackgroundKey { get; set; } = string.Empty;
        public string GridBackgroundKey { get; set; } = string.Empty;
        public string GridBorderBrushKey { get; set; } = string.Empty;
        public double Height { get; set; } = double.NaN;
        public double Width { get; set; } = double.NaN;
    }
}
