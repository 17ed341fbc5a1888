/*
 * Carries the outcome of a paged historical-performance query: a success flag, an error message,
 * the rows, the total count, whether another page exists and the current page. The two static
 * factories build the success and failure shapes, so callers read IsSuccess first and then either
 * Data or ErrorMessage.
 */
using PrefabComponent.Business.PerformanceForcast.Models;
using System.Collections.Generic;

namespace PrefabComponent.Business.PerformanceForcast.Services
{
    /// <summary>
    /// 历史业绩数据结果
    /// </summary>
    public class HistoricalPerformanceDataResult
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
        /// 历史业绩数据
        /// </summary>
        public List<HistoricalPerformanceModel> Data { get; set; }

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
        public static HistoricalPerformanceDataResult Success(List<HistoricalPerformanceModel> data, int totalCount, bool hasNext, int currentPage)
        {
            // Stores the given list reference as-is, so later changes to that list show through
            // Data, and a null argument leaves Data null; ErrorMessage stays null on success.
            return new HistoricalPerformanceDataResult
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
        public static HistoricalPerformanceDataResult Error(string errorMessage)
        {
            // Always supplies an empty, non-null list and a zero total, so callers can iterate
            // Data without a null check; HasNext stays false and CurrentPage stays 0 by default.
            return new HistoricalPerformanceDataResult
            {
                IsSuccess = false,
                ErrorMessage = errorMessage,
                Data = new List<HistoricalPerformanceModel>(),
                TotalCount = 0
            };
        }
    }
}
