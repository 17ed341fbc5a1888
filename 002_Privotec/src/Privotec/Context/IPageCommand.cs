namespace Privotec.Context
{
    /// <summary>
    /// The host's page commands: the screens whose pages a component can open.
    /// </summary>
    public interface IPageCommand : IPrivotecInterface
    {
        /// <summary>
        /// The main screen of the terminal.
        /// </summary>
        IPageNavigator MainScreen { get; }
    }
}
