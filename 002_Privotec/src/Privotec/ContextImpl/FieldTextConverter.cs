/*
 * Turns field values into display text for a named cell format. GetText tries the alias table
 * first, then three names handled separately, then parses the string as a FieldValueFormat, and
 * falls back to Origin if parsing fails. All actual formatting is done by
 * Sdk.ModuleModel.FieldTextConverter. The typed helpers format doubles with one fixed format each.
 */
using Privotec.Context.DisplayScheme;
using Privotec.Core;
using Privotec.Sdk.Data;
using Privotec.Sdk.ModuleModel;
using Privotec.Util;
using System;
using System.Collections.Generic;

namespace Privotec.ContextImpl
{
    internal class FieldTextConverter : Singleton<FieldTextConverter>, IFieldTextConverter
    {
        /// <summary>
        /// Keys are display-scheme names that differ from the enum: Volumn maps to Vol, Time to
        /// DateTime_24_Hour and DefinedText to Code.
        /// </summary>
        private static Dictionary<string, FieldValueFormat> _dicForamt = new Dictionary<string, FieldValueFormat>
        {
            {"Text",FieldValueFormat.Origin },
            {"Numbers",FieldValueFormat.Numbers },
            {"Precise",FieldValueFormat.Precise },
            {"Percentage",FieldValueFormat.Percentage },
            {"Volumn",FieldValueFormat.Vol },
            {"Money",FieldValueFormat.Money },
            {"Time",FieldValueFormat.DateTime_24_Hour },
            {"DefinedText",FieldValueFormat.Code },
        };

        /// <inheritdoc/>
        public string GetText(Security security, Field id, object field_value, string cell_format, IReadOnlyDictionary<Field, object> fields_data)
        {
            if (_dicForamt.TryGetValue(cell_format, out FieldValueFormat format))
            {
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, format, fields_data);
            }

            if ("ComparePrecise" == cell_format)
            {
                // ComparePrecise calls the Precise overload that takes no fields_data.
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.Precise);
            }

            if ("Price" == cell_format)
            {
                // Price formats exactly like the Precise table entry, as Precise with fields_data.
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.Precise, fields_data);
            }

            if ("DefaultSechemeByField" == cell_format)
            {
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.DefaultSechemeByField, fields_data);
            }

            try
            {
                // This is a case-sensitive parse of an enum member name, such as Precise2, which
                // has no alias in the table.
                var iformat = Enum.Parse<FieldValueFormat>(cell_format);
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, iformat, fields_data);
            }
            catch (Exception)
            {
                // Unknown names render like Text, as Origin with fields_data.
                return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.Origin, fields_data);
            }
        }

        ///<inheritdoc/>
        public string NumberToText(Security security, Field id, double field_value, bool withPlus = false)
        {
            return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.Numbers);
        }

        ///<inheritdoc/>
        public string PercentageToText(Security security, Field id, double field_value, int field_decimal = -1, bool withPlus = false)
        {
            return Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, FieldValueFormat.Percentage);
        }

        ///<inheritdoc/>
        public string PreciseToText(Security security, Field id, double field_value, int field_decimal = -1, bool withPlus = false)
        {
            // withPlus picks the signed two-decimal variant.
            var iformat = withPlus ? FieldValueFormat.Precise2WithSign : FieldValueFormat.Precise2;
            var text = Sdk.ModuleModel.FieldTextConverter.Convert(security, id, field_value, iformat);
            // Percent fields get a trailing percent sign unless the formatter already added one:
            // 1.23 becomes 1.23%, while 1.23% stays as it is.
            if (Sdk.ModuleModel.FieldTextConverter.ListPercentField.Contains(id))
            {
                if (!text.EndsWith('%'))
                {
                    return text + "%";
                }
                return text;
            }
            return text;
        }
    }
}
