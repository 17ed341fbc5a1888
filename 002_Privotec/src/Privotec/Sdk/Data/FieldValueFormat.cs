namespace Privotec.Sdk.Data
{
    /// <summary>
    /// How a field value is written as text.
    /// </summary>
    public enum FieldValueFormat
    {
        Origin,
        Numbers,
        Precise,
        Percentage,
        Vol,
        Money,
        DateTime_24_Hour,
        Code,
        DefaultSechemeByField,
        Precise2,
        Precise2WithSign
    }
}
