/*
 * Wraps the inherited date selector Model with a fluent configuration layer, date presets and
 * static factories for single-date or start/end range selectors. Both constructors write defaults
 * onto Model first and only then subscribe to Model.PropertyChanged, which is relayed as four
 * typed events carrying the Model's current value. Configuration and preset methods mutate Model
 * and return the same instance, so calls chain; the range presets check IsRangeMode at call time,
 * so the factories call UseRangeMode before any preset. The validation and weekday helpers at the
 * end depend only on their arguments and leave Model untouched.
 */
using System;
using PrefabComponent.Model.TitleBar;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// 日期选择器预设ViewModel
    /// 基于策划文档设计，支持单个日期选择和日期范围选择两种模式
    /// </summary>
    public class PresetDateSelectorViewModel : DateSelectorViewModel
    {
        #region 事件
        /// <summary>
        /// 单个日期改变事件
        /// </summary>
        public event Action<DateTime?> SingleDateChanged;
        
        /// <summary>
        /// 开始日期改变事件
        /// </summary>
        public event Action<DateTime?> StartDateChanged;
        
        /// <summary>
        /// 结束日期改变事件
        /// </summary>
        public event Action<DateTime?> EndDateChanged;
        
        /// <summary>
        /// 模式改变事件
        /// </summary>
        public event Action<bool> ModeChanged;
        #endregion
        
        /// <summary>
        /// 构造函数 - 支持单个日期和范围两种模式
        /// </summary>
        public PresetDateSelectorViewModel() : base()
        {
            // Defaults are written before subscribing, so none of them raise this class's events;
            // they touch none of the four relayed properties anyway.
            InitializeDefaults();
            SetupEventHandlers();
        }
        
        /// <summary>
        /// 构造函数 - 指定模式
        /// </summary>
        /// <param name="isRangeMode">是否为范围选择模式</param>
        public PresetDateSelectorViewModel(bool isRangeMode) : base()
        {
            // Set before SetupEventHandlers subscribes, so ModeChanged is not raised for this
            // initial mode, and InitializeDefaults does not touch IsRangeMode, so the value
            // survives.
            Model.IsRangeMode = isRangeMode;
            InitializeDefaults();
            SetupEventHandlers();
        }
        
        /// <summary>
        /// 初始化默认配置
        /// </summary>
        private void InitializeDefaults()
        {
            // 基于策划文档的默认配置
            Model.DateFormat = "yyyy-MM-dd";
            // No MinDate or MaxDate is set here; limits come only from SetDateRange,
            // SetRelativeDateRange or the Allow...Only methods.
            Model.AllowPastDates = true;
            Model.AllowFutureDates = true;
            Model.RangeSeparator = " - ";
            Model.SingleDatePlaceholder = "选择日期";
            Model.StartDatePlaceholder = "开始日期";
            Model.EndDatePlaceholder = "结束日期";
        }
        
        /// <summary>
        /// 设置事件处理器
        /// </summary>
        private void SetupEventHandlers()
        {
            // Model holds a reference to this instance through the handler from here on; nothing
            // in this class unsubscribes.
            Model.PropertyChanged += OnModelPropertyChanged;
        }
        
        /// <summary>
        /// Model属性变更处理
        /// </summary>
        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Maps each watched property name to its event; any other name, including a null one,
            // matches no case and raises nothing. Each event passes the value read from Model now,
            // not anything from the event args.
            switch (e.PropertyName)
            {
                case nameof(DateSelectorModel.SelectedDate):
                    SingleDateChanged?.Invoke(Model.SelectedDate);
                    break;
                    
                case nameof(DateSelectorModel.StartDate):
                    StartDateChanged?.Invoke(Model.StartDate);
                    break;
                    
                case nameof(DateSelectorModel.EndDate):
                    EndDateChanged?.Invoke(Model.EndDate);
                    break;
                    
                case nameof(DateSelectorModel.IsRangeMode):
                    ModeChanged?.Invoke(Model.IsRangeMode);
                    break;
            }
        }
        
        #region 配置方法
        /// <summary>
        /// 设置为单个日期选择模式
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel UseSingleMode()
        {
            // Only switches the mode; any SelectedDate, StartDate or EndDate already on Model
            // stays as it was.
            Model.IsRangeMode = false;
            return this;
        }
        
        /// <summary>
        /// 设置为日期范围选择模式
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel UseRangeMode()
        {
            Model.IsRangeMode = true;
            return this;
        }
        
        /// <summary>
        /// 设置日期格式
        /// </summary>
        /// <param name="format">日期格式字符串</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel SetDateFormat(string format)
        {
            // Null or empty formats are ignored and the current format is kept; any other string
            // is stored without checking.
            if (!string.IsNullOrEmpty(format))
            {
                Model.DateFormat = format;
            }
            return this;
        }
        
        /// <summary>
        /// 设置占位符文本
        /// </summary>
        /// <param name="singlePlaceholder">单个日期模式的占位符</param>
        /// <param name="startPlaceholder">开始日期的占位符</param>
        /// <param name="endPlaceholder">结束日期的占位符</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel SetPlaceholders(string singlePlaceholder = null, 
                                                          string startPlaceholder = null, 
                                                          string endPlaceholder = null)
        {
            // Null means keep that slot's current text, while an empty string is applied; so
            // SetPlaceholders(startPlaceholder: "X") changes only the start text.
            if (singlePlaceholder != null)
                Model.SingleDatePlaceholder = singlePlaceholder;
                
            if (startPlaceholder != null)
                Model.StartDatePlaceholder = startPlaceholder;
                
            if (endPlaceholder != null)
                Model.EndDatePlaceholder = endPlaceholder;
                
            return this;
        }
        
        /// <summary>
        /// 设置范围分隔符
        /// </summary>
        /// <param name="separator">分隔符字符串</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel SetRangeSeparator(string separator = " - ")
        {
            // Unlike SetDateFormat there is no guard: null or empty is stored as given, and
            // calling with no argument restores " - ".
            Model.RangeSeparator = separator;
            return this;
        }
        
        /// <summary>
        /// 设置日期选择范围限制
        /// </summary>
        /// <param name="minDate">最小日期</param>
        /// <param name="maxDate">最大日期</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel SetDateRange(DateTime? minDate, DateTime? maxDate)
        {
            // Both bounds are overwritten together with no min <= max check, so passing null for
            // one side also replaces any bound set earlier by the other helpers.
            Model.MinDate = minDate;
            Model.MaxDate = maxDate;
            return this;
        }
        
        /// <summary>
        /// 设置相对日期范围（基于今天）
        /// </summary>
        /// <param name="daysFromToday">从今天往前的天数（负数）</param>
        /// <param name="daysToToday">从今天往后的天数（正数）</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel SetRelativeDateRange(int daysFromToday, int daysToToday)
        {
            // Both offsets are added to today, so the past side needs a negative number: (-7, 0)
            // with today the 10th gives MinDate the 3rd and MaxDate the 10th; no ordering check is
            // made.
            var today = DateTime.Today;
            Model.MinDate = today.AddDays(daysFromToday);
            Model.MaxDate = today.AddDays(daysToToday);
            return this;
        }
        
        /// <summary>
        /// 设置为仅允许过去日期（从今天往前）
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel AllowPastDatesOnly()
        {
            Model.AllowPastDates = true;
            Model.AllowFutureDates = false;
            // Only MaxDate moves; MinDate keeps whatever was set before, and a later SetDateRange
            // or SetRelativeDateRange call overwrites this cap.
            Model.MaxDate = DateTime.Today; // 限制不能选择未来日期
            return this;
        }
        
        /// <summary>
        /// 设置为仅允许未来日期（从今天往后）
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel AllowFutureDatesOnly()
        {
            Model.AllowPastDates = false;
            Model.AllowFutureDates = true;
            // Mirror of AllowPastDatesOnly: MinDate becomes today and MaxDate is left untouched.
            Model.MinDate = DateTime.Today; // 限制不能选择过去日期
            return this;
        }
        
        /// <summary>
        /// 设置为允许交易日期（工作日）
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel AllowTradingDaysOnly()
        {
            // 注意：实际的工作日判断逻辑应该在View或工具类中实现
            return this;
        }
        #endregion
        
        #region 预设应用方法
        /// <summary>
        /// 应用"今天"预设
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToToday()
        {
            // The mode is read at call time, so calling this before UseRangeMode fills
            // SelectedDate instead of the range; in range mode both ends are today, a one-day
            // range.
            if (!Model.IsRangeMode)
            {
                Model.SelectedDate = DateTime.Today;
            }
            else
            {
                Model.StartDate = DateTime.Today;
                Model.EndDate = DateTime.Today;
            }
            return this;
        }
        
        /// <summary>
        /// 应用"昨天"预设
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToYesterday()
        {
            // Uses AddDays, so on the 1st of a month this yields the last day of the previous
            // month.
            var yesterday = DateTime.Today.AddDays(-1);
            if (!Model.IsRangeMode)
            {
                Model.SelectedDate = yesterday;
            }
            else
            {
                Model.StartDate = yesterday;
                Model.EndDate = yesterday;
            }
            return this;
        }
        
        /// <summary>
        /// 应用"近一周"预设
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToLastWeek()
        {
            // There is no else branch: in single mode this preset changes nothing, which is why
            // the factories call UseRangeMode first.
            if (Model.IsRangeMode)
            {
                Model.EndDate = DateTime.Today;
                // EndDate is written before StartDate, so EndDateChanged listeners run while
                // StartDate still holds its old value; -6 makes seven days including today, e.g.
                // the 4th through the 10th.
                Model.StartDate = DateTime.Today.AddDays(-6);
            }
            return this;
        }
        
        /// <summary>
        /// 应用"近一月"预设
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToLastMonth()
        {
            if (Model.IsRangeMode)
            {
                Model.EndDate = DateTime.Today;
                // -29 gives a 30-day window including today, not a calendar month: with today
                // March 31 the start is March 2.
                Model.StartDate = DateTime.Today.AddDays(-29);
            }
            return this;
        }
        
        /// <summary>
        /// 应用"本月"预设
        /// </summary>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToCurrentMonth()
        {
            if (Model.IsRangeMode)
            {
                var today = DateTime.Today;
                Model.StartDate = new DateTime(today.Year, today.Month, 1);
                // Reads back the StartDate just assigned; next month's first day minus one is this
                // month's last day, so a February 1 start in a leap year gives March 1, then
                // February 29.
                Model.EndDate = Model.StartDate.Value.AddMonths(1).AddDays(-1);
            }
            return this;
        }
        
        /// <summary>
        /// 设置默认日期范围
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns>当前实例，支持链式调用</returns>
        public PresetDateSelectorViewModel DefaultToRange(DateTime startDate, DateTime endDate)
        {
            // Unlike the other range presets this one also acts in single mode, where only
            // startDate is used and endDate is dropped.
            if (Model.IsRangeMode)
            {
                Model.StartDate = startDate;
                Model.EndDate = endDate;
            }
            else
            {
                Model.SelectedDate = startDate;
            }
            return this;
        }
        #endregion
        
        #region 静态工厂方法
        /// <summary>
        /// 创建单个日期选择器
        /// </summary>
        /// <param name="defaultDate">默认日期</param>
        /// <param name="placeholder">占位符文本</param>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateSingleSelector(DateTime? defaultDate = null, string placeholder = "选择日期")
        {
            // The mode is set before any outside code can subscribe, so no ModeChanged reaches it;
            // SelectedDate is written only when a default is given.
            var viewModel = new PresetDateSelectorViewModel()
                .UseSingleMode()
                .SetPlaceholders(singlePlaceholder: placeholder);
                
            if (defaultDate.HasValue)
            {
                viewModel.Model.SelectedDate = defaultDate.Value;
            }
            
            return viewModel;
        }
        
        /// <summary>
        /// 创建日期范围选择器
        /// </summary>
        /// <param name="startDate">默认开始日期</param>
        /// <param name="endDate">默认结束日期</param>
        /// <param name="startPlaceholder">开始日期占位符</param>
        /// <param name="endPlaceholder">结束日期占位符</param>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateRangeSelector(
            DateTime? startDate = null, 
            DateTime? endDate = null,
            string startPlaceholder = "开始日期",
            string endPlaceholder = "结束日期")
        {
            // Each end is applied on its own, so passing only startDate leaves EndDate as Model
            // had it; no start <= end check is done here.
            var viewModel = new PresetDateSelectorViewModel()
                .UseRangeMode()
                .SetPlaceholders(startPlaceholder: startPlaceholder, endPlaceholder: endPlaceholder);
                
            if (startDate.HasValue)
                viewModel.Model.StartDate = startDate.Value;
                
            if (endDate.HasValue)
                viewModel.Model.EndDate = endDate.Value;
                
            return viewModel;
        }
        
        /// <summary>
        /// 创建近一周日期范围选择器
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateLastWeekSelector()
        {
            // UseRangeMode must come before DefaultToLastWeek, since that preset does nothing
            // outside range mode; the placeholder texts repeat the InitializeDefaults values.
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToLastWeek()
                .SetPlaceholders(startPlaceholder: "开始日期", endPlaceholder: "结束日期");
        }
        
        /// <summary>
        /// 创建近一月日期范围选择器
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateLastMonthSelector()
        {
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToLastMonth()
                .SetPlaceholders(startPlaceholder: "开始日期", endPlaceholder: "结束日期");
        }
        
        /// <summary>
        /// 创建本月日期范围选择器
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateCurrentMonthSelector()
        {
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToCurrentMonth()
                .SetPlaceholders(startPlaceholder: "开始日期", endPlaceholder: "结束日期");
        }
        
        /// <summary>
        /// 创建交易日选择器
        /// </summary>
        /// <param name="isRangeMode">是否为范围模式</param>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateTradingDateSelector(bool isRangeMode = false)
        {
            // The constructor overload sets the mode before subscribing, so no ModeChanged fires;
            // this is the only factory that sets all three placeholders.
            var viewModel = new PresetDateSelectorViewModel(isRangeMode)
                .SetPlaceholders(
                    singlePlaceholder: "选择交易日", 
                    startPlaceholder: "开始交易日", 
                    endPlaceholder: "结束交易日");
                    
            // 可以设置一个合理的历史日期范围
            viewModel.SetRelativeDateRange(-365 * 2, 0); // 近两年历史数据
            
            // SetRelativeDateRange above mutates viewModel in place, so ignoring its return value
            // is harmless; -365 * 2 puts MinDate 730 days before today and MaxDate on today.
            return viewModel;
        }
        
        /// <summary>
        /// 创建数据分析日期范围选择器（默认近三个月）
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateDataAnalysisSelector()
        {
            // Range mode is already on, so DefaultToRange fills StartDate with the same day three
            // months back, AddMonths clamping to month end when needed (May 31 gives February's
            // last day), and EndDate with today.
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToRange(DateTime.Today.AddMonths(-3), DateTime.Today)
                .SetPlaceholders(startPlaceholder: "起始日期", endPlaceholder: "结束日期")
                .SetDateFormat("yyyy-MM-dd");
        }
        
        /// <summary>
        /// 创建报表日期范围选择器（默认本月）
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateReportSelector()
        {
            // The range covers the whole calendar month, so EndDate can lie after today.
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToCurrentMonth()
                .SetPlaceholders(startPlaceholder: "报表起始", endPlaceholder: "报表结束")
                .SetDateFormat("yyyy-MM-dd");
        }
        
        /// <summary>
        /// 创建查询日期范围选择器（默认近一周）
        /// </summary>
        /// <returns>配置好的ViewModel实例</returns>
        public static PresetDateSelectorViewModel CreateQuerySelector()
        {
            // Same seven-day window as CreateLastWeekSelector, with query placeholders.
            return new PresetDateSelectorViewModel()
                .UseRangeMode()
                .DefaultToLastWeek()
                .SetPlaceholders(startPlaceholder: "查询起始", endPlaceholder: "查询结束")
                .SetDateFormat("yyyy-MM-dd");
        }
        #endregion
        
        #region 分隔符样式相关
        /// <summary>
        /// 获取分隔符样式
        /// </summary>
        /// <returns>分隔符颜色样式名称</returns>
        public string GetSeparatorStyle()
        {
            // Returns a fixed key name; nothing here reads Model or looks the key up.
            return "L3Color"; // 基于策划文档：使用L3级别分隔线颜色
        }
        
        /// <summary>
        /// 获取分隔符间距
        /// </summary>
        /// <returns>分隔符左右间距</returns>
        public double GetSeparatorSpacing()
        {
            // Constant, independent of Model and of RangeSeparator.
            return 16.0; // 基于策划文档：左右各间隔16px
        }
        #endregion
        
        #region 数据验证
        /// <summary>
        /// 验证日期范围约束
        /// </summary>
        /// <param name="startDate">开始日期</param>
        /// <param name="endDate">结束日期</param>
        /// <returns>是否验证通过</returns>
        public bool ValidateDateRangeConstraint(DateTime? startDate, DateTime? endDate)
        {
            // 如果任一日期为空，则不验证起末关系
            if (!startDate.HasValue || !endDate.HasValue)
                return true;
                
            // 核心验证：开始日期 <= 结束日期
            return startDate.Value <= endDate.Value;
        }
        
        /// <summary>
        /// 调整到最近的工作日
        /// </summary>
        /// <param name="date">原始日期</param>
        /// <returns>调整后的工作日</returns>
        public DateTime AdjustToNearestTradingDay(DateTime date)
        {
            // 简单的工作日调整逻辑（周一到周五）
            while (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
            {
                // Steps backwards only: Saturday becomes the Friday before in one step, Sunday in
                // two; Monday to Friday return unchanged. Only DayOfWeek is checked.
                date = date.AddDays(-1);
            }
            return date;
        }
        #endregion
    }
}
