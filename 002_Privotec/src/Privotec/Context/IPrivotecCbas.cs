namespace Privotec.Context
{
    /// <summary>
    /// Usage statistics sent to the host.
    /// </summary>
    public interface IPrivotecCbas : IPrivotecInterface
    {
        void SendActionNew(int id, CbasKeyInput keyInput, CbasMouseInput mouseInput, params string[] action_name);
    }
}
