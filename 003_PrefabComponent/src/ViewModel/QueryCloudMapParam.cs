using Privotec.Core.Interfaces.DataAccess.Business;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 区间查询参数 赋值规定跟给定应用一致
    /// </summary>
    public class QueryCloudMapParam : IQueryCloudMapParameters
    {
        /// <summary>
        /// appversion 运行时版本号
        /// </summary>
        public string AppVersion { get; set; }
    }
}
