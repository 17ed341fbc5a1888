/*
 * Holds the paging and filter parameters for an abnormal-fluctuation query. It defaults to page 1
 * with 100 items per page, and Filter has no initializer.
 */
using System.Net.Http;
using MaybeAbnormalFluctuation.ViewModels;

namespace PrefabComponent.Business.MaybeAbnormalFluctuation
{
    class MaybeAbnormalRequest
    {
        /// <summary>
        /// 页码
        /// </summary>
        public int PageId { get; set; } = 1;

        /// <summary>
        /// 每页展示数量
        /// </summary>
        public int PageSize { get; set; } = 100;
        
        /// <summary>
        /// 筛选参数
        /// </summary>
        public FilterTriggerType Filter { get; set; }
    }
}
