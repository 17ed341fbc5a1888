/*
 * Code-status reply: one list, created empty with the object and filled in place, never replaced.
 */
using System.Collections.Generic;
using Privotec.Core.Interfaces.Reponse;

namespace Garnonex.DataAccess
{
    internal class CodeStatusReplyData : ICodeStatusReplyData
    {
        public List<CodeStatus> CodeStatusList { get; } = new List<CodeStatus>();
    }
}
