namespace Privotec.Context
{
    /// <summary>
    /// The signed-in user.
    /// </summary>
    public interface IUserInfo : IPrivotecInterface
    {
        string UserName { get; }
    }
}
