namespace PrefabComponent.Components.AigcLimitStrength
{
    /// <summary>
    /// AIGC 涨跌停分析组件常量
    /// </summary>
    public static class AigcLimitStrengthConstants
    {
        /// <summary>
        /// API 路径
        /// </summary>
        public const string ApiPath = "http://quotes.example/fuyao/pc_privotec_ztjj/focus_limit_up/v1/limit_strength?";

        /// <summary>
        /// 面板宽度
        /// </summary>
        public const double PanelWidth = 400;

        /// <summary>
        /// 面板高度
        /// </summary>
        public const double PanelHeight = 206;

        /// <summary>
        /// 卡片宽度
        /// </summary>
        public const double CardWidth = 122.67;

        /// <summary>
        /// 卡片高度
        /// </summary>
        public const double CardHeight = 79;

        /// <summary>
        /// 标题栏高度
        /// </summary>
        public const double TitleBarHeight = 24;

        /// <summary>
        /// 网格列数（固定3列）
        /// </summary>
        public const int GridColumns = 3;

        /// <summary>
        /// 网格行数（固定2行）
        /// </summary>
        public const int GridRows = 2;

        /// <summary>
        /// 间距常量
        /// </summary>
        public const double ContentMargin = 8;
        /// <summary>
        /// These spacings are tied to the panel and card sizes above. With an 8 margin on each
        /// side, the content width is 400 - 2*8 = 384. Three 122.67-wide cards take 368.01, which
        /// leaves about 16, or two 8 gaps between the columns. For height, 206 minus the 24 title
        /// bar minus 2*8 margins leaves 166. Two 79-high cards take 158, which leaves one 8 gap
        /// between the rows. Changing any of these values without the others makes the grid
        /// overflow or stop filling the panel.
        /// </summary>
        public const double TitleBarRightPadding = 8;
        /// <summary>
        /// Keeping this equal to ContentMargin lines the title text up with the left edge of the
        /// first card column. Keeping the right padding at the same 8 does the same for the title
        /// bar buttons and the right edge of the last card.
        /// </summary>
        public const double TitleTextLeftMargin = 8;

        /// <summary>
        /// 标题栏配置
        /// </summary>
        public class TitleBarConfiguration
        {
            /// <summary>
            /// 标题
            /// </summary>
            public string Title { get; set; } = "LimitStrength";

            /// <summary>
            /// 是否显示设置按钮
            /// </summary>
            public bool ShowSettings { get; set; } = true;

            /// <summary>
            /// 是否显示搜索按钮（置灰）
            /// </summary>
            public bool ShowSearch { get; set; } = false;

            /// <summary>
            /// 是否显示筛选按钮（置灰）
            /// </summary>
            public bool ShowFilter { get; set; } = false;

            /// <summary>
            /// 是否显示提示按钮（置灰）
            /// </summary>
            public bool ShowTips { get; set; } = false;
        }

        /// <summary>
        /// 卡片配置
        /// </summary>
        public class CardConfiguration
        {
            /// <summary>
            /// 卡片标题
            /// </summary>
            public string Title { get; set; } = string.Empty;

            /// <summary>
            /// 是否为上涨相关（true=红色，false=绿色）
            /// </summary>
            public bool IsUpGroup { get; set; }

            /// <summary>
            /// 数据字段
            /// </summary>
            public string DataField { get; set; } = string.Empty;

            /// <summary>
            /// 组别（up: 涨停，down: 跌停）
            /// </summary>
            public string Group { get; set; } = string.Empty;
        }

        /// <summary>
        /// 默认标题栏配置
        /// </summary>
        public static readonly TitleBarConfiguration DefaultTitleBarConfig = new()
        {
            Title = "LimitStrength",
            ShowSettings = true,
            ShowSearch = false,
            ShowFilter = false,
            ShowTips = false
        };

        /// <summary>
        /// 默认6个卡片配置
        /// </summary>
        public static readonly CardConfiguration[] DefaultCardConfigs =
        [
            new() { Title = "LimitUpBoard", IsUpGroup = true, DataField = "num", Group = "up" },
            new() { Title = "LimitUpSealRate", IsUpGroup = true, DataField = "rate", Group = "up" },
            new() { Title = "LimitUpOpen", IsUpGroup = true, DataField = "open_num", Group = "up" },
            new() { Title = "LimitDownBoard", IsUpGroup = false, DataField = "num", Group = "down" },
            new() { Title = "LimitDownSealRate", IsUpGroup = false, DataField = "rate", Group = "down" },
            new() { Title = "LimitDownOpen", IsUpGroup = false, DataField = "open_num", Group = "down" },
        ];
    }
}
