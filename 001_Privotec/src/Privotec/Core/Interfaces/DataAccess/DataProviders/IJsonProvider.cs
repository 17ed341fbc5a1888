/*
 * Turns a JSON string into an object of the requested type.
 */
namespace Privotec.Core.Interfaces.DataAccess.DataProviders
{
    public interface IJsonProvider
    {
        T Deserialize<T>(string jsonString);
    }
}
