namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Subject block that accompanies a section of the short profile; the panel reads none of it.
    /// </summary>
    public class Subject
    {
    }
}
