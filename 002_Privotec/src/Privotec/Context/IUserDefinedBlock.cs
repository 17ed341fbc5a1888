using System;
using Privotec.Core;

namespace Privotec.Context
{
    /// <summary>
    /// A block whose securities the user or the host defines.
    /// </summary>
    public interface IUserDefinedBlock
    {
        Block Block { get; }
        event Action SecurityListChanged;
    }
}
