/*
 * Contract for turning a pushed subscription message string into a typed object.
 */
namespace Garvitia.DataAccess.Impl
{
    /// <summary>
    /// 订阅推送消息解析
    /// </summary>
    public interface IHevinSubscibeOperation<T> where T : class
    {
        T ParseToStruct(string message);
    }
}
