namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One news line: tag, title, time, their brush keys, and the link to open.
    /// </summary>
    public class NewsItem
    {
        public string Title { get; set; }

        public string Time { get; set; }

        public string TagName { get; set; }

        public string TagForeground { get; set; }

        public string TextForeground { get; set; }

        public string TimeForeground { get; set; }

        public string Url { get; set; }
    }
}
