using PrefabComponent.UI;
using Privotec.UI;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// Rules of the reusable controls that run without WPF.
    /// </summary>
    public class PrefabUiTests
    {
        [Theory]
        [InlineData(TextBlockOutputScheme.LimitUp, BrushKeys.DataRise)]
        [InlineData(TextBlockOutputScheme.LimitDown, BrushKeys.DataFall)]
        [InlineData(TextBlockOutputScheme.PercentDataText, BrushKeys.DataFieldValue)]
        [InlineData(TextBlockOutputScheme.DimText, BrushKeys.C3)]
        [InlineData(TextBlockOutputScheme.HighlightedText, BrushKeys.C1)]
        [InlineData(TextBlockOutputScheme.Default, BrushKeys.C2)]
        public void OutputSchemeGivesItsTextColourKey(TextBlockOutputScheme scheme, string brushKey)
        {
            Assert.Equal(brushKey, scheme.GetBrushKey());
        }
    }
}
