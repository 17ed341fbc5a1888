/*
 * Maps each column-type name to two things: a factory that builds the grid column with a given
 * header background key, and the Type of the matching column-creation class. Both dictionaries use
 * the same five string constants as keys, so a caller looks up one name in each; an unknown name
 * makes the indexer throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace PrefabComponent
{
    public static class ControlGridColumnFactory
    {
        /// <summary>
        /// Each call builds a new column; the FixPathIconConstColumn key builds a
        /// PrivotecIconColumn, not an icon-const column.
        /// </summary>
        public static readonly Dictionary<string, Func<string,  PrivotecDataGridColumn>> Provider =
            new Dictionary<string, Func<string, PrivotecDataGridColumn>>()
            {
                    { CheckBoxColumn, (headerBackgroundKey) => new PrivotecCheckBoxColumn(){ HeaderBackgroundKey = headerBackgroundKey}},
                    { TextColumn,     (headerBackgroundKey) => new PrivotecTextColumn(){ HeaderBackgroundKey = headerBackgroundKey}},
                    { IconConstColumn,(headerBackgroundKey) => new PrivotecIconConstColumn(){ HeaderBackgroundKey = headerBackgroundKey}},
                    { FixPathIconConstColumn,(headerBackgroundKey) => new PrivotecIconColumn(){ HeaderBackgroundKey = headerBackgroundKey}},
                    { VisBtnAndTextBoxColumn,(headerBackgroundKey) => new PrivotecVisBtnAndTextBoxColumn(){ HeaderBackgroundKey = headerBackgroundKey}},


            };

        public static readonly Dictionary<string,Type> ColumnTemplateModelProvider = new Dictionary<string, Type>()
        {
            { CheckBoxColumn, typeof(CheckColumnCreate)},
            { TextColumn,     typeof(TextColumnCreate)},
            { IconConstColumn,typeof(IconConstColumnCreate)},
            { FixPathIconConstColumn,typeof(IconColumnCreate)},
            { VisBtnAndTextBoxColumn,typeof(VisBtnAndTextColumnCreate)}
        };

        /// <summary>
        /// Changing one of these values changes the key in both dictionaries at once.
        /// </summary>
        public const string CheckBoxColumn= "PrivotecCheckBoxColumn";
        public const string TextColumn = "PrivotecTextColumn";
        public const string IconConstColumn ="PrivotecIconConstColumn";
        public const string FixPathIconConstColumn = "PrivotecFixPathIconConstColumn";
        public const string VisBtnAndTextBoxColumn = "PrivotecVisBtnAndTextBoxColumn";






    }
}
