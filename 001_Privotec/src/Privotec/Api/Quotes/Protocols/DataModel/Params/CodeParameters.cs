/*
 * Parameters of a code query: just the security, set by its factory.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Api.Quotes.Protocols.DataModel.Params
{
    internal class CodeParameters : ICodeParameters
    {
        public Security Security { get; set; }
    }
}
