using System;
using System.Linq;
using PrefabComponent.UI;
using PrefabComponent.Util.Tools.Helpers;
using Privotec.UI;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// Rules of the reusable controls that run without WPF.
    /// </summary>
    public class PrefabUiTests
    {
        [Fact]
        public void OutputSchemeGivesItsTextColourKey()
        {
            var schemes = new[] { TextBlockOutputScheme.LimitUp, TextBlockOutputScheme.LimitDown, TextBlockOutputScheme.PercentDataText, TextBlockOutputScheme.DimText, TextBlockOutputScheme.HighlightedText, TextBlockOutputScheme.Default };
            Assert.Equal(new[] { BrushKeys.DataRise, BrushKeys.DataFall, BrushKeys.DataFieldValue, BrushKeys.C3, BrushKeys.C1, BrushKeys.C2 }, schemes.Select(s => s.GetBrushKey()));
        }

        [Fact]
        public void HelperFormatsUsPricesAndUnitsAndKeepsTheEastEightEpoch()
        {
            Assert.Equal(("0.5000", "3.200", "12.00"), (PrivotecHelper.UsPriceRule(-0.5), PrivotecHelper.UsPriceRule(3.2), PrivotecHelper.UsPriceRule(12)));
            Assert.Equal(("2.50K", "-3.00M", "999.00", "--"), (PrivotecHelper.GetUsUnit(2500), PrivotecHelper.GetUsUnit(-3000000), PrivotecHelper.GetUsUnit(999.7), PrivotecHelper.GetUsUnit(double.NaN)));
            var date = PrivotecHelper.UnixTimeStampToDateTime(0);
            Assert.Equal(new DateTime(1970, 1, 1, 8, 0, 0), date);
            Assert.Equal(1704412800, PrivotecHelper.DateTimeToUnixTimeStamp(PrivotecHelper.UnixTimeStampToDateTime(1704412800)));
        }
    }
}
