/*
 * Declares how a field value becomes display text, either through a cell format with the row's
 * other fields or as a number with a decimal count and an optional plus sign.
 */
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context.DisplayScheme
{
    /// <summary>
    /// Text of field values.
    /// </summary>
    public interface IFieldTextConverter : IPrivotecInterface
    {
        string GetText(Security security, Field id, object field_value, string cell_format, IReadOnlyDictionary<Field, object> fields_data);
        string PreciseToText(Security security, Field id, double field_value, int field_decimal = -1, bool withPlus = false);
    }
}
