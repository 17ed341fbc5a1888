/*
 * A business reply that carries only its result code, which is settable.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IBusinessResponse
    {
        BussinessResponseCode ErrorCode { get; set; }
    }
}
