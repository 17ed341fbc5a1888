/*
 * Picks a theme brush for a quote cell from four bound values in a fixed order: a security, a
 * quote field, a colour format and a field-to-value dictionary. The display scheme's colour key
 * converter turns these into a brush key. Any missing or wrongly typed input falls back to the C2
 * brush.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using Privotec.Context.DisplayScheme;
using Privotec.Core;
using Privotec.UI;
using PrefabComponent.Util;

namespace PrefabComponent
{
    class BrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() >= 4)
            {
              
                if (values[2] is SchemeColorFormat format)
                {
                    
                    if (values[3] is Dictionary<Field, object> dict)
                    {
                      
                        if (values[0] is Security sec)
                        {
                            
                            if (values[1] is QuoteField quote)
                            {
                                // The stored value is not used; this lookup only confirms that the
                                // dictionary has an entry for the quote field before a colour is
                                // requested.
                                if (dict.TryGetValue(values[1] as Field, out var val))
                                {
                                    var converter = PrivotecContextHelper.PrivotecContext?.AppContext?.DisplaySchemeManager?.ColorKeyCoverter;
                                    // If any link in the context chain is null, the brush is
                                    // looked up with a null key rather than falling back to C2.
                                    return Theme.Brushes[converter != null ? converter.GetColor(sec, quote, format, dict) : null];
                                }
                            }
                        }
                    }
                }
            }
            return Theme.Brushes[BrushKeys.C2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Colours flow one way only; binding back to the source throws.
            throw new NotImplementedException();
        }
    }
}
