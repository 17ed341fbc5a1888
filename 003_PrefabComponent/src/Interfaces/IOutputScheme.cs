namespace PrefabComponent.Interfaces
{
    /// <summary>
    /// How a panel writes its numbers as text.
    /// </summary>
    public interface IOutputScheme
    {
        string ConvertEmptyString();

        string ConvertFloatData(double data);

        string ConvertPercentageData(double percentage);
    }
}
