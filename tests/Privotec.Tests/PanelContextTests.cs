using System;
using PrefabComponent.Util;
using Privotec.ContextImpl;
using Privotec.Util;
using Product.Voyager;

namespace Privotec.Tests
{
    /// <summary>
    /// Base of the panel tests: sets the program's context, as the start sets it, and puts back the
    /// one before after each test.
    /// </summary>
    public abstract class PanelContextTests : IDisposable
    {
        private readonly Privotec.Context.IPrivotecContext _previous = PrivotecContextHelper.PrivotecContext;

        protected PanelContextTests()
        {
            Singleton<ToolSetImpl>.GetInstance().RegisterInterfaces(PrivotecInterfaceFactory.GetInstance());
            PrivotecContextHelper.PrivotecContext = PrivotecContextImpl.GetInstance();
        }

        public virtual void Dispose()
        {
            PrivotecContextHelper.PrivotecContext = _previous;
        }
    }
}
