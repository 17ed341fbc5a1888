/*
 * Startup entry point that exposes the factory and context singletons. It runs the factory's own
 * registrations first, then passes both singletons to the prefab and user-generated-content
 * helpers.
 */
using Privotec.Context;
using Privotec.Context.LazyLoad;
using Privotec.Util;

namespace Product.Voyager
{
    class PrivotecInterfaceHelper : Singleton<PrivotecInterfaceHelper>
    {
        public IInterfaceFactory InterfaceFactory => PrivotecInterfaceFactory.GetInstance();
        public IPrivotecContext PrivotecContext => PrivotecContextImpl.GetInstance();

        public void RegisterInterfaces()
        {
            PrivotecInterfaceFactory.GetInstance().RegisterInterfaces();
            PrefabComponent.Util.PrivotecContextHelper.RegisterInterfaces(InterfaceFactory, PrivotecContext);
            UserGeneratedContentHelper.Initialize(InterfaceFactory, PrivotecContext);
        }
    }
}
