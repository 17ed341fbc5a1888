/*
 * Response-header type that declares no members.
 */
namespace Privotec.Core.Interfaces.Dto
{
    public interface IResponseHeader
    {
    }
}
