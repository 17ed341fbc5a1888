/*
 * Row model for a mark grid: each instance holds one security and five column models (check box,
 * text, color mark, number mark, and sticky-note title with a visibility button). The constructor
 * puts the color, number and visibility columns into a default state using keys from
 * MarkGridViewModel.ResourceProvider. Each Set method fills its column from a mark, a note or
 * quote data, and the color, number and note setters restore the default when given null. A sort
 * weight of -1 is the weight of a row without a mark.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;
using PrefabComponent.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PrefabComponent.Business
{
    /// <summary>标注网格数据模型</summary>
    public class MarkGridDataModel : INotifyPropertyChanged
    {
        public Security security;
        private IMarkManager MarkManager => PrivotecContextHelper.PrivotecContext?.GetInterface<IMarkManager>();
        public CheckBoxColumnModel CheckBoxColumnModel { get; set; } = new CheckBoxColumnModel { IsChecked = false };
        public TextColumnModel TextColumnModel { get; set; } = new TextColumnModel();
        public IconColumnModel ColorIconColumn { get; set; } = new IconColumnModel();
        public IconConstColumnModel NumberIconColumn { get; set; } = new IconConstColumnModel();
        public VisBtnAndTextBoxColumnModel VisBtnAndTextBoxColumnModel { get; set; } = new VisBtnAndTextBoxColumnModel();

        /// <summary>
        /// Sentinel values passed to the resource provider to get the image and brush keys for the
        /// "no mark" defaults.
        /// </summary>
        private int InvalidNumberMark = -1;
        private string InvalidColorBrushKey = "-1";

        public event PropertyChangedEventHandler PropertyChanged;


        public MarkGridDataModel()
        {
            SetDefaultColorColumnMode();
            SetDefaultNumberColumnMode();
            SetDefaultVisBtnColumn();
        }

        private void SetDefaultColorColumnMode()
        {
            ColorIconColumn.SortWeight = -1;
            // true asks for the empty-mark path; SetColorIconColunm passes false once a real color
            // mark is set.
            ColorIconColumn.IconKey = MarkGridViewModel.ResourceProvider.GetColorMarkPathKey(true);
                ColorIconColumn.IconFillKey = MarkGridViewModel.ResourceProvider.GetColorMarkBrushKey(InvalidColorBrushKey);
        }

        private void SetDefaultNumberColumnMode()
        {
            NumberIconColumn.SortWeight = -1;
                NumberIconColumn.ResourceKey = MarkGridViewModel.ResourceProvider.GetNumberMarkImage(InvalidNumberMark);
        }

        private void SetDefaultVisBtnColumn()
        {
            VisBtnAndTextBoxColumnModel.IconKey = MarkGridViewModel.ResourceProvider.GetVisibleIcon(true);
            VisBtnAndTextBoxColumnModel.IsVisible = true;
            VisBtnAndTextBoxColumnModel.Text = "";
        }

        internal void SetNumberIconColumn(Security security, NumberMark numberMark)
        {
            if (numberMark != null)
            {
                // The image key uses Value + 1 while the sort weight uses Value itself; for
                // example a mark with Value 2 requests GetNumberMarkImage(3) and sorts with weight
                // 2.
                NumberIconColumn.ResourceKey = MarkGridViewModel.ResourceProvider.GetNumberMarkImage(numberMark.Value + 1);
                NumberIconColumn.SortWeight = numberMark.Value;
                NumberIconColumn.Security = security;
            }
            else
            {
                // A null mark resets the image and weight but leaves NumberIconColumn.Security as
                // it was.
                SetDefaultNumberColumnMode();
            }
        }

        internal void SetColorIconColunm(Security security, ColorMark colorMark)
        {
            if (colorMark == null)
            {
                SetDefaultColorColumnMode();
            }
            else
            {
                ColorIconColumn.IconKey = MarkGridViewModel.ResourceProvider.GetColorMarkPathKey(false);
                ColorIconColumn.IconFillKey = MarkGridViewModel.ResourceProvider.GetColorMarkBrushKey(colorMark.ColorResource);
                // The weight is the mark's position in the manager's valid color marks, so rows
                // sort in that list's order; it is -1 when the manager or list is null or IndexOf
                // does not find the mark.
                ColorIconColumn.SortWeight = MarkManager?.ValidateColorMarks?.ToList().IndexOf(colorMark) ?? -1;
                ColorIconColumn.Security = security;
            }
        }
        internal void SetVisBtnAndTextBoxColumn(Security security, SecurityStickyNote securityStickyNote)
        {
            if (securityStickyNote == null)
            {
                SetDefaultVisBtnColumn();
            }
            else
            {
                VisBtnAndTextBoxColumnModel.Text = securityStickyNote.Title;
                VisBtnAndTextBoxColumnModel.IconKey = MarkGridViewModel.ResourceProvider.GetVisibleIcon(securityStickyNote.TitleVisible);
                VisBtnAndTextBoxColumnModel.IsVisible = securityStickyNote.TitleVisible;
                VisBtnAndTextBoxColumnModel.Security = security;
                // Unlike the number and color setters, this one also updates the row's own
                // security field.
                this.security = security;
            }
        }

        internal void SetCheckColumn(Security security)
        {
            // Each call unchecks the row and shows the security code as its label;
            // CheckBoxColumnModel.Security is set by SetSecurity, not here.
            CheckBoxColumnModel.IsChecked = false;
            CheckBoxColumnModel.Content = security.Code.ToString();
        }

        internal void SetSecurity(Security security)
        {
            // Points the row and all five column models at the same security, whereas the
            // individual Set methods assign only their own column.
            this.security = security;
            CheckBoxColumnModel.Security = security;
            TextColumnModel.Security = security;
            ColorIconColumn.Security = security;
            NumberIconColumn.Security = security;
            VisBtnAndTextBoxColumnModel.Security = security;
        }

        /// <summary>
        /// Copies the quote data into the text column and records which field to display and the
        /// optional format for it.
        /// </summary>
        internal void SetTextColumn(Security item, QuoteField Field, IDictionary<QuoteField, object> data, string textFormat = null)
        {

            // Keys are cast with as, so a key that is not a Privotec.Core.Field becomes null and
            // ToDictionary throws.
            TextColumnModel.FieldToValue = data.ToDictionary(iter => iter.Key as Privotec.Core.Field, iter => iter.Value);
            TextColumnModel.FieldID = Field;
            TextColumnModel.FieldValueFormat = textFormat;
            TextColumnModel.Security = item;
            // When the data carries a full_code value, the row's security field is rebuilt from
            // its string form and can then differ from item, which only goes to the text column.
            if (data.TryGetValue(QuoteFields.full_code, out object value))
            {
                security = Security.FromString(value.ToString());
            }
        }
    }
}
