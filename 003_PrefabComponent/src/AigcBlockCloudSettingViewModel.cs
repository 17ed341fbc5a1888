namespace PrefabComponent
{
    /// <summary>
    /// Settings of the block cloud panel, kept in the plug-in setting: the indicator that colours
    /// the cloud (default: rise percentage, the cloud map's own default).
    /// </summary>
    public class AigcBlockCloudSettingViewModel
    {
        public string IndexType { get; set; } = AigcBlockCloudConstants.IndexRisePercentage;
    }
}
