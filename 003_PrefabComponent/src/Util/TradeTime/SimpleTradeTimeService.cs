/*
 * Keeps a calendar view model in step with trade-date lists pushed by TradeTimeDataService and
 * remembers a date the user picked by hand. Start hooks the data callback and the view model's
 * date event, and Stop unhooks both. Each data push sets the picker's range and selection, and
 * every date change from the view model is passed on through OnDateTimeChanged. The
 * _isInternalDateUpdate flag marks changes this class makes, so they are not taken as user picks.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Context;

#endregion

namespace PrefabComponent.Util.TradeTime;

public class SimpleTradeTimeService // 简化的交易时间服务类 用于处理交易时间相关的逻辑
{
    private readonly ViewModel.CustomCalendarViewModel _customCalendarViewModel; // 日历视图模型的私有只读引用
    private List<DateTime>? _dateTimes; // 可空的日期时间列表
    private DateTime _currentDate; // 当前日期
    private DateTime _startDate; // 开始日期
    private bool _isInternalDateUpdate; // 内部更新日期的布尔标志
    private DateTime? _userSelectedDate;
    private DateTime _userSelectedAt;

    public event Action<DateTime>? OnDateTimeChanged; // 当日期时间改变时触发的事件

    public SimpleTradeTimeService(ViewModel.CustomCalendarViewModel customCalendarViewModel)
    {
        _customCalendarViewModel = customCalendarViewModel; // 初始化构造函数
    }

    private void OnDateTimesChanged(List<DateTime> dateTimes, DateTime currentDate, DateTime startDate)
    {
        _dateTimes = dateTimes; // 更新日期时间列表
        _currentDate = currentDate; // 更新当前日期
        _startDate = startDate; // Update Start date time

        if (dateTimes?.Count > 0) // 检查日期时间列表是否非空
        {
            // The range runs from the first of the start month to the last day of the current
            // month, so a current date in a 30-day month ends on day 30; a null or empty list
            // updates the fields but leaves the picker alone.
            var lastDateTime =
                new DateTime(currentDate.Year, currentDate.Month,
                    DateTime.DaysInMonth(currentDate.Year, currentDate.Month)); // 计算当月最后一天
            var startDateTime = new DateTime(startDate.Year, startDate.Month, 1);
            var latestDataDay = dateTimes.Last();

            var sameDayMarketClose = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 9, 15, 0);
            var hasUserSelectionForData = _userSelectedDate.HasValue &&
                                          dateTimes.Contains(_userSelectedDate.Value.Date);
            // A manual pick survives only if the list holds its exact value and it was made after
            // 9:15 on the current date or the current time is not past 9:15. For example, a pick
            // made at 08:00 with a current time of 10:00 is dropped in favour of the list's last
            // date.
            var preferManualSelection = hasUserSelectionForData &&
                                        (_userSelectedAt > sameDayMarketClose ||
                                         currentDate <= sameDayMarketClose);

            var selectedDate = preferManualSelection ? _userSelectedDate!.Value.Date : latestDataDay;

            if (!preferManualSelection)
            {
                _userSelectedDate = null;
                _userSelectedAt = DateTime.MinValue;
            }

            SetDatePickerInternally(selectedDate, startDateTime, lastDateTime, dateTimes); // 内部设置日期选择器
        }
    }

    private void SetDatePickerInternally(DateTime? selectDate, DateTime? startDateTime, DateTime? endDateTime,
        List<DateTime>? optionalDateTimes)
    {
        // While this flag is set, OnDateChanged does not record a date event as a user pick;
        // finally clears it even if the call throws.
        _isInternalDateUpdate = true; // 设置内部更新标志为 true

        try
        {
            _customCalendarViewModel.SetDatePicker(selectDate, startDateTime, endDateTime,
                optionalDateTimes); // 设置日期选择器
        }
        finally
        {
            _isInternalDateUpdate = false; // 恢复内部更新标志为 false
        }
    }

    private void SetSelectDateInternally(DateTime? selectDate)
    {
        _isInternalDateUpdate = true; // 设置内部更新标志为 true

        try
        {
            _customCalendarViewModel.SetSelectDate(selectDate); // 设置选择日期
        }
        finally
        {
            _isInternalDateUpdate = false; // 恢复内部更新标志为 false
        }
    }

    private void OnDateChanged(DateTime? dateTime)
    {
        // Null dates are ignored, and any other date, whether internal or from the user, reaches
        // OnDateTimeChanged.
        if (!dateTime.HasValue) return; // 检查日期时间是否为空

        if (!_isInternalDateUpdate) // 如果不是内部更新日期
        {
            var latestDay = _dateTimes?.LastOrDefault().Date;
            // Picking the list's latest date clears the manual choice, so later pushes move to
            // their own latest date; any other pick is stored together with the server time for
            // the 9:15 check.
            _userSelectedDate = latestDay.HasValue && dateTime.Value.Date == latestDay.Value
                ? null
                : dateTime.Value.Date;
            _userSelectedAt = _userSelectedDate.HasValue
                ? PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime
                : DateTime.MinValue;
        }

        OnDateTimeChanged?.Invoke(dateTime.Value); // 触发日期时间改变事件
    }

    public void Start()
    {
        _customCalendarViewModel.OnSelectDateChanged += OnDateChanged; // 订阅日历视图模型的选择日期事件
        TradeTimeDataService.Instance.Register(OnDateTimesChanged); // 注册交易时间数据服务
    }

    public void Stop()
    {
        _customCalendarViewModel.OnSelectDateChanged -= OnDateChanged; // 取消订阅日历视图模型的选择日期事件
        TradeTimeDataService.Instance.UnRegister(OnDateTimesChanged); // 取消注册交易时间数据服务
    }

    public DateTime? SelectDate => _customCalendarViewModel.SelectedDate; // 获取选择的日期

    public void SetSelectDate(DateTime dateTime)
    {
        SetSelectDateInternally(dateTime); // 内部设置选择的日期
    }
}
