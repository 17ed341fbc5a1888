namespace Privotec.Context.LazyLoad
{
    /// <summary>
    /// Registers the services of content the user makes (marks on securities).
    /// </summary>
    public static class UserGeneratedContentHelper
    {
        public static void Initialize(IInterfaceFactory interfaceFactory, IPrivotecContext privotecContext)
        {
            interfaceFactory?.AddInterfaceResolver<IMarkManager>(() => MarkManager.GetInstance());
        }
    }
}
