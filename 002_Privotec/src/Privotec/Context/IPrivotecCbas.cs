using System;
using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// Usage statistics sent to the host.
    /// </summary>
    public interface IPrivotecCbas : IPrivotecInterface
    {
        bool IsSendRightNow { get; set; }
        void SendActionNew(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, params string[] action_name);
        void SendAction(int id, string page, CbasInputDevice op_type, CbasUserInput input_type, CbasBurying burying_type, params string[] action_name);
        void SendShow(int id, params string[] action_name);
        void RegisterGlobalStatus(Func<IEnumerator<string>> func, List<string> statusNameList);
    }
}
