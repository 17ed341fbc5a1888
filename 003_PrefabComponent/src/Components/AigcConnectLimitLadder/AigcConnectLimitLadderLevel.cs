using System.Collections.Generic;

namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// One rung of the ladder: the stocks with the same run of limit-up boards.
    /// </summary>
    public class AigcConnectLimitLadderLevel
    {
        public AigcConnectLimitLadderLevel(int boards, IReadOnlyList<AigcConnectLimitLadderItem> items)
        {
            Boards = boards;
            Items = items;
        }

        public int Boards { get; }

        public IReadOnlyList<AigcConnectLimitLadderItem> Items { get; }
    }
}
