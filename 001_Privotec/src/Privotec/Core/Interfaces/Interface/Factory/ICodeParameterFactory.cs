/*
 * Builds the code parameters of a status request from one security.
 */
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces.Interface.Factory
{
    public interface ICodeParameterFactory
    {
        ICodeParameters Create(Security security);
    }
}
