namespace PrefabComponent.Business
{
    /// <summary>
    /// How YAxisScaleRule spaces the axis around zero.
    /// </summary>
    public enum YAxisScaleRuleType
    {
        Asymmetric,
    }
}
