/*
 * Declares how a brush resource key is picked for a field value: from its text, from a colour
 * format with the row's other fields, from a comparison with a base value, or from a colour name.
 */
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Context.DisplayScheme
{
    /// <summary>
    /// Brush keys for field values.
    /// </summary>
    public interface IColorKeyConverter : IPrivotecInterface
    {
        string GetBrushByText(Security security, Field id, string text);
        string GetColor(Security security, Field id, string colorFormat, IReadOnlyDictionary<Field, object> fieldsData);
        string GetCompareBaseBrush(double value, double base_value);
        /// <summary>
        /// The overloads differ in whether the security, the field and a separate reference field
        /// take part in the comparison.
        /// </summary>
        string GetCompareBaseBrush(Security security, Field id, double value, double base_value);
        string GetCompareBaseBrush(Security security, Field id, double value, Field ref_id, double base_value);
        string GetSingleBrush(string colorName);
    }
}
