using System;

namespace StateOwnedReform.Models
{
    /// <summary>
    /// 新闻项点击事件参数
    /// </summary>
    public class NewsItemClickedEventArgs : EventArgs
    {
        /// <summary>
        /// 新闻标题
        /// </summary>
        public string? Title { get; set; }
        
        /// <summary>
        /// 新闻URL
        /// </summary>
        public string? Url { get; set; }
        
        /// <summary>
        /// 新闻发布时间
        /// </summary>
        public DateTime PublishTime { get; set; }
    }
}
