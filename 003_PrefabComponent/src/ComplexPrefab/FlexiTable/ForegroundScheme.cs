namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// How a colour rule picks a cell's brush key.
    /// </summary>
    public enum ForegroundScheme
    {
        /// <summary>The row's own brush key (its "Foreground" cell).</summary>
        Custom,
        /// <summary>Rise, fall or unchanged by the value against zero.</summary>
        RiseFallByZero,
        /// <summary>Rise, fall or unchanged by the value against the row's "PreClose".</summary>
        RiseFallByPreclose,
        /// <summary>The colour the display scheme gives the rule's field and format.</summary>
        DisplayScheme,
        /// <summary>The plain text colour.</summary>
        Plain,
        /// <summary>The colour of macro (comment) values.</summary>
        Macro,
    }
}
