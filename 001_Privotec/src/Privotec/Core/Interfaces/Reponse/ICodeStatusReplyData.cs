using System.Collections.Generic;

namespace Privotec.Core.Interfaces.Reponse
{
    /// <summary>
    /// The status of each security asked for; empty when the trade date is not known.
    /// </summary>
    public interface ICodeStatusReplyData
    {
        List<CodeStatus> CodeStatusList { get; }
    }
}
