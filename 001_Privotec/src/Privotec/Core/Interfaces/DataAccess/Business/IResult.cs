/*
 * A call result: how the call went plus its typed value.
 */
namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IResult<T>
    {
        ResultCode InvokeCode { get; }

        T Value { get; }
    }
}
