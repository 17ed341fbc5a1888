/*
 * Exposes one JsonProvider created per instance. CovertProvider has no initializer or setter, so
 * it is always null.
 */
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Garvitia.DataAccess.Impl.Instructure.Tools
{
    class ToolsProviders : IToolsProviders
    {
        public IJsonProvider JsonProvider { get; } = new JsonProvider();

        public IDataCovertProvider CovertProvider { get; }
    }
}
