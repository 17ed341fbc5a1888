/*
 * Describes one related announcement for display. DisplayName attributes give captions for the
 * shown fields, and Browsable(false) hides the URL, raw date and ID from views that honor those
 * attributes. AnnouncementLabel is fixed text and has no setter.
 */
using System;
using System.ComponentModel;

namespace  PrefabComponent.Business.RelatedAnnouncements.Models
{
    public class AnnouncementInfo
    {
        /// <summary>
        /// 公告前缀
        /// </summary>
        [DisplayName("公告")]
        public string AnnouncementLabel { get => "【公告】"; }
        
        /// <summary>
        /// 公告标题
        /// </summary>
        [DisplayName("公告标题")]
        public string Title { get; set; }
        
        /// <summary>
        /// 公告日期
        /// </summary>
        [DisplayName("日期")]
        public string FormattedDate { get; set; }
        
        /// <summary>
        /// PC端URL
        /// </summary>
        [Browsable(false)]
        public string PcUrl { get; set; }

        [Browsable(false)]
        public DateTime Date { get; set; }

        [Browsable(false)]
        public string AnnouncementId { get; set; }
    }
}
