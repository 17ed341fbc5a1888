using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface ISortRange
    {
        IReadOnlyList<object> Infos { get; }

        void AddInfo(IEnumerable<Security> securities);

        void AddInfo(Block block);
    }
}
