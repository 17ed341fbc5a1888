/*
 * Builds code-query parameters from a security; each Create call returns a new CodeParameters
 * holding the given security, null included.
 */
using Privotec.Api.Quotes.Protocols.DataModel.Params;
using Privotec.Core;
using Privotec.Core.Interfaces.Interface.Factory;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class CodeParameterFactory : ICodeParameterFactory
    {
        public ICodeParameters Create(Security security)
        {
            return new CodeParameters { Security = security };
        }
    }
}
