/*
 * Holds shared tools, of which only a JSON provider is declared.
 */
namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IToolsProviders
    {
        IJsonProvider JsonProvider { get; }
    }
}
