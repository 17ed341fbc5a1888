/*
 * Model for a text column: FieldToValue maps fields to the values shown and notifies on change,
 * while the field id and the two format strings are plain properties that raise no notification.
 */
using Privotec.Core;
using PrefabComponent.Resource;
using System.Collections.Generic;

namespace PrefabComponent
{
    public class TextColumnModel : ColumnModel
    {
        private Dictionary<Field, object> _fieldToValue;
        //这个属性最核心的确定列的列数，每一列只要确定从FieldDictionary中去取哪个数据
        public Dictionary<Field, object> FieldToValue
        {
            get => _fieldToValue;
            set
            {
                _fieldToValue = value;
                NotifyPropertyChanged(nameof(FieldToValue));
            }
        }

        public QuoteField FieldID { set; get; }
        public string SchemeColorFormat { set; get; }

        public string FieldValueFormat { set; get; }
    }
}
