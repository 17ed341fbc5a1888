using Privotec.Core;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// One block of a day's hot-block ranking and its value of the sort field (null: none).
    /// </summary>
    public class HotBlockInfo
    {
        public Security Security { get; set; }

        public string Name { get; set; }

        public double? Value { get; set; }
    }
}
