/*
 * A response that carries its JSON text in a settable property.
 */
namespace Privotec.Core.Interfaces.Response
{
    public interface IResponse
    {
        string JSonString { get; set; }
    }
}
