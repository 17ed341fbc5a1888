namespace PrefabComponent.Components.AigcLimitStrength
{
    /// <summary>
    /// 时间维度枚举
    /// </summary>
    public enum TimeDimension
    {
        /// <summary>
        /// 今日
        /// </summary>
        Today = 0,

        /// <summary>
        /// 昨日
        /// </summary>
        Yesterday = 1,
    }
}
