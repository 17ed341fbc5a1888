/*
 * Raw trade-date reply: the data, a nullable status code and a status message.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface ITradeDateInfo
    {
        ITradeDateData Data { get; }

        int? StatusCode { get; }

        string StatusMsg { get; }
    }
}
