namespace Privotec.Table.Core.ViewModels.Data
{
    /// <summary>
    /// One cell as a column shows it: the row's value, and the text and brush key its rules gave.
    /// </summary>
    public class CellData
    {
        public object Value { get; set; }

        public string Text { get; set; }

        public string ForegroundKey { get; set; }
    }
}
