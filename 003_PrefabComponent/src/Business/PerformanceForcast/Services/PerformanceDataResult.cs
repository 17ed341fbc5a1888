/*
 * Wraps the result of a paged query for latest stock-performance rows, with the same shape as the
 * historical result: success flag, error text, rows, total, next-page flag and page number. Its
 * Success and Error factories give the two consistent states.
 */
using PrefabComponent.Business.PerformanceForcast.Models;
using System.Collections.Generic;

namespace PrefabComponent.Business.PerformanceForcast.Services
{
    /// <summary>
    /// 最新业绩数据结果
    /// </summary>
    public class PerformanceDataResult
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// 业绩数据
        /// </summary>
        public List<StockPerformanceModel> Data { get; set; }

        /// <summary>
        /// 总数量
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// 是否有下一页
        /// </summary>
        public bool HasNext { get; set; }

        /// <summary>
        /// 当前页码
        /// </summary>
        public int CurrentPage { get; set; }

        /// <summary>
        /// 创建成功结果
        /// </summary>
        public static PerformanceDataResult Success(List<StockPerformanceModel> data, int totalCount, bool hasNext, int currentPage)
        {
            // Keeps the caller's list reference rather than copying it, and passes totalCount,
            // hasNext and currentPage through unchanged; ErrorMessage remains null.
            return new PerformanceDataResult
            {
                IsSuccess = true,
                Data = data,
                TotalCount = totalCount,
                HasNext = hasNext,
                CurrentPage = currentPage
            };
        }

        /// <summary>
        /// 创建失败结果
        /// </summary>
        public static PerformanceDataResult Error(string errorMessage)
        {
            // Returns an empty list with a zero total instead of null, so table binding or looping
            // over Data still works after a failure; HasNext is false and CurrentPage is 0 by
            // default.
            return new PerformanceDataResult
            {
                IsSuccess = false,
                ErrorMessage = errorMessage,
                Data = new List<StockPerformanceModel>(),
                TotalCount = 0
            };
        }
    }
}
