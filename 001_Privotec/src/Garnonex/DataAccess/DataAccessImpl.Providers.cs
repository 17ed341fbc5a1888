/*
 * Supplies the accessor's default collaborators: a parameter factory, the provider registry whose
 * slots the query methods fill on first use, a context provider and tools providers. Each is
 * created once per accessor instance.
 */
using Garvitia.DataAccess.Impl.Instructure.Services;
using Garvitia.DataAccess.Impl.Instructure.Tools;
using Privotec.Api.Quotes.Protocols;
using Privotec.Api.Quotes.Protocols.Factory;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Context;
using Privotec.Core.Interfaces.DataAccess.DataProviders;
using Privotec.Core.Interfaces.Interface.DataAccess;

namespace Garnonex.DataAccess
{
    public partial class DataAccessImpl : IDataAccessor
    {
        public IDataParameterFactory ParameterFactory { get; set; } = new DataParameterFactory();

        /// <summary>
        /// Get-only, but the providers it holds are assigned later by the Query methods when they
        /// are first needed.
        /// </summary>
        public IDataProviders DataProviders { get; } = new GarvitiaDataProvider();

        public IContextProvider ContextProvider { get; internal set; } = new ContextProvider();

        public IToolsProviders ToolsProviders { get; internal set; } = new ToolsProviders();
    }
}
