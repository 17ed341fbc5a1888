namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// How a text rule turns a cell's value into text.
    /// </summary>
    public enum TextScheme
    {
        /// <summary>The value as it is.</summary>
        Text,
        /// <summary>A number that is already a percentage, with two decimals and "%".</summary>
        Percentage,
        /// <summary>A number in 万/亿 units.</summary>
        Number,
        /// <summary>A price with the precision of its market.</summary>
        MarketPrecise,
        /// <summary>The text the display scheme gives the rule's field and format.</summary>
        DisplayScheme,
    }
}
