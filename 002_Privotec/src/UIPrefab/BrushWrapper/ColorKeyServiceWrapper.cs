/*
 * Forwards every IColorKeyConverter call to the converter the context serves, looking it up afresh
 * on each call so that a converter registered later is picked up. When the context serves none,
 * each method returns null instead of a brush or colour key.
 */
using System.Collections.Generic;
using Privotec.Context.DisplayScheme;
using Privotec.Core;

namespace UIPrefab.BrushWrapper
{
    /// <summary>
    /// The colour-key converter given to the tables: it hands each call to the IColorKeyConverter
    /// that the context serves (Privotec.ContextImpl.ColorConvert).
    /// </summary>
    public class ColorKeyServiceWrapper : IColorKeyConverter
    {
        /// <summary>
        /// This is read through the singleton context on every call, not cached, so it never goes
        /// stale but costs a lookup each time.
        /// </summary>
        private static IColorKeyConverter Converter => Product.Voyager.PrivotecContextImpl.GetInstance().GetInterface<IColorKeyConverter>();

        public string GetBrushByText(Security security, Field id, string text) => Converter?.GetBrushByText(security, id, text);

        public string GetColor(Security security, Field id, string colorFormat, IReadOnlyDictionary<Field, object> fieldsData) => Converter?.GetColor(security, id, colorFormat, fieldsData);

        public string GetCompareBaseBrush(double value, double base_value) => Converter?.GetCompareBaseBrush(value, base_value);

        public string GetCompareBaseBrush(Security security, Field id, double value, double base_value) => Converter?.GetCompareBaseBrush(security, id, value, base_value);

        public string GetCompareBaseBrush(Security security, Field id, double value, Field ref_id, double base_value) => Converter?.GetCompareBaseBrush(security, id, value, ref_id, base_value);

        public string GetSingleBrush(string colorName) => Converter?.GetSingleBrush(colorName);
    }
}
