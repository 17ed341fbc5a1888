/*
 * Maps column type names to factories that build data grid columns. Each factory takes a header
 * background key and stores it on the new column, so a caller looks up a name and then invokes the
 * factory with the key.
 */
using System;
using System.Collections.Generic;

namespace PrefabComponent
{
    public class ColumnProvider
    {
        /// <summary>
        /// These values are the keys of Provider, so a caller must pass one of them exactly,
        /// because the dictionary uses the default case-sensitive string comparer.
        /// </summary>
        public static readonly string CheckBoxColumn = "PrivotecCheckBoxColumn";
        public static readonly string TextColumn = "PrivotecTextColumn";
        public static readonly string IconConstColumn = "PrivotecIconConstColumn";
        public static readonly string FixPathIconConstColumn = "PrivotecFixPathIconConstColumn";
        public static readonly string VisBtnAndTextBoxColumn = "PrivotecVisBtnAndTextBoxColumn";

        /// <summary>
        /// Only these five names are registered; indexing with any other name throws
        /// KeyNotFoundException. FixPathIconConstColumn builds a PrivotecIconColumn, not a
        /// PrivotecIconConstColumn.
        /// </summary>
        public static readonly Dictionary<string, Func<string, PrivotecDataGridColumn>> Provider = new Dictionary<string, Func<string, PrivotecDataGridColumn>>
        {
            {CheckBoxColumn,(headerBackgroundKey)=>new PrivotecCheckBoxColumn(){HeaderBackgroundKey = headerBackgroundKey } },
            {TextColumn,(headerBackgroundKey)=>new PrivotecTextColumn(){HeaderBackgroundKey = headerBackgroundKey} },
            {IconConstColumn,(headerBackgroundKey)=>new PrivotecIconConstColumn(){HeaderBackgroundKey = headerBackgroundKey} },
            {FixPathIconConstColumn,(headerBackgroundKey)=>new PrivotecIconColumn(){HeaderBackgroundKey = headerBackgroundKey} },
            {VisBtnAndTextBoxColumn,(headerBackgroundKey)=>new PrivotecVisBtnAndTextBoxColumn(){HeaderBackgroundKey = headerBackgroundKey} }
        };
    }
}
