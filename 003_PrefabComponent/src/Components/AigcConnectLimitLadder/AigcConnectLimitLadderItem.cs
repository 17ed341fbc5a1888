using Privotec.Core;

namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// One stock of the ladder: the security, its name and its run of limit-up boards.
    /// </summary>
    public class AigcConnectLimitLadderItem
    {
        public Security Security { get; set; }

        public string Name { get; set; }

        public int Boards { get; set; }
    }
}
