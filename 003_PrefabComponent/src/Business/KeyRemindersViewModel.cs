/*
 * Loads reminder events for the current security, filters them by the selected tab's category and
 * passes the result to a timeline card. Setting Security or calling Start runs
 * RequestKeyRemindersDataAsync. It fetches only while IsPluginVisible returns true, caches the
 * response and reapplies the current tab through OnTabSelectionChangeHandler. Tab changes reuse
 * the cached response and send no new request. UpdateKeyRemindersData turns the filtered items
 * into card items and gives the first card its own margins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.UI;
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using DataItem = Privotec.Core.Interfaces.DataAccess.Business.DataItem;

namespace PrefabComponent.Business;

public partial class KeyRemindersViewModel : BaseViewModel
{
    /// <summary>
    /// The toolkit generates the CustomTabControlViewModel property from this field; the
    /// constructor relies on it being non-null at construction.
    /// </summary>
    [ObservableProperty]
    public CustomTabControlViewModel? customTabControlViewModel = new();

    [ObservableProperty]
    public TimeLineCardViewModel? timeLineCardViewModel = new();

    private Security _security;

    /// <summary>
    /// Last selected tab category; it starts at the enum's default value and is reapplied to every
    /// new response.
    /// </summary>
    private KeyRemindersType _keyRemindersType;
    /// <summary>
    /// Cached response; it is set to null after a failed request, so later tab changes show NoData.
    /// </summary>
    private IQueryKeyRemindersDetailResponse _lastKeyRemindersResponse;

    public Security Security
    {
        get => _security;
        set
        {
            // Bad values and reassigning the same security are ignored, so only a real change
            // starts a fetch; the fetch runs on a thread-pool task that is not awaited.
            if (Security.IsNullOrBad(value) || _security == value) return;
            _security = value;
            Task.Run(async () => await RequestKeyRemindersDataAsync());
        }
    }

    /// <summary>
    /// Checked before each request; an unset delegate counts as not visible, so no request is sent.
    /// </summary>
    public Func<bool> IsPluginVisible { set; get; }

    /// <summary>
    /// Maps each tab category to a predicate on the item's Type string; a category with no entry
    /// here makes the handler show NoData.
    /// </summary>
    private readonly Dictionary<KeyRemindersType, Func<DataItem, bool>> _filters = new()
    {
        { KeyRemindersType.All, item => true },
        { KeyRemindersType.Financial, item => item.Type == "earnings_release" || item.Type == "earnings_call" },
        { KeyRemindersType.Performance, item => item.Type == "eps_guidance" || item.Type == "eps_guidance_update" || item.Type == "revenue_guidance" || item.Type == "revenue_guidance_update" },
        { KeyRemindersType.Dividend, item => item.Type == "dividend" },
        { KeyRemindersType.Rating, item => item.Type == "analyst_rating" },
        { KeyRemindersType.InsiderTrade, item => item.Type == "insider_trade" },
        { KeyRemindersType.TradeSuspend, item => item.Type == "trading_halt" },
        { KeyRemindersType.ShareholdersMeeting, item => item.Type == "shareholders_meeting" },
        { KeyRemindersType.CompanyAction, item => item.Type == "stock_split" || item.Type == "change_company_name" },
        {KeyRemindersType.ResearchProgress, item => item.Type == ""}
    };
    /// <summary>
    /// Tab order with header resource keys; each key is looked up in Theme.Strings, and its
    /// category becomes the tab's Tag.
    /// </summary>
    private readonly List<(string,KeyRemindersType)> _tabItems = new()
    {
        ("aipc_key_reminders_all", KeyRemindersType.All),
        ("aipc_key_reminders_earnings",KeyRemindersType.Financial),
        ("aipc_key_reminders_guidance",KeyRemindersType.Performance),
        ("aipc_key_reminders_dividends",KeyRemindersType.Dividend),
        ("aipc_key_reminders_ratings",KeyRemindersType.Rating),
        ("aipc_key_reminders_transactions",KeyRemindersType.InsiderTrade),
        ("aipc_key_reminders_halts",KeyRemindersType.TradeSuspend),
        ("aipc_key_reminders_meetings",KeyRemindersType.ShareholdersMeeting),
        ("aipc_key_reminders_actions",KeyRemindersType.CompanyAction),
        ("aipc_key_reminders_developments",KeyRemindersType.ResearchProgress)
    };
    public KeyRemindersViewModel()
    {
        // Sends tab selections from the tab control into the category filter below.
        CustomTabControlViewModel!.OnTabSelectionChanged = OnTabSelectionChangeHandler;
    }

    /// <summary>
    /// Expects a boxed KeyRemindersType; any other argument, or no cached data, shows NoData. When
    /// called from RequestKeyRemindersDataAsync it may run on a thread-pool thread, because that
    /// method resumes with ConfigureAwait(false).
    /// </summary>
    public void OnTabSelectionChangeHandler(object keyRemindersObj)
    {
        //check data and tads
        if (_lastKeyRemindersResponse?.Data == null || keyRemindersObj is not KeyRemindersType)
        {
            TimeLineCardViewModel.UpdateStatus(DataStatus.NoData);
            return;
        }

        // Stored so that the next response is filtered for the same tab.
        _keyRemindersType = (KeyRemindersType)keyRemindersObj;

        if (_filters.TryGetValue(_keyRemindersType, out var filter))
        {
            UpdateKeyRemindersData(_lastKeyRemindersResponse.Data.Where(filter).ToArray());
        }
        else
        {
            TimeLineCardViewModel.UpdateStatus(DataStatus.NoData);
        }
    }

    private void UpdateKeyRemindersData(DataItem[] dataItems)
    {
        // An empty array stops here with NoData, which also keeps the list non-empty for the
        // First() calls below.
        if (dataItems is { Length: 0 })
        {
            TimeLineCardViewModel.UpdateStatus(DataStatus.NoData);
            return;
        }

        List<TimeCardItemViewModal> options = new();


        foreach (var item in dataItems)
        {
            // Dates must match yyyy-MM-dd exactly, or ParseExact throws FormatException; the '/'
            // in "MM/dd" below is replaced by the current culture's date separator.
            DateTime time = DateTime.ParseExact(item.Date, "yyyy-MM-dd", null);
            var timeCardItem = new TimeCardItemViewModal
            {
                Year = time.Year.ToString(),
                DateInMonth = time.ToString("MM/dd"),
                Title = item.Title,
            };

            // Items without content leave contentItems unset.
            if (item.Content != null)
            {
                timeCardItem.contentItems = new BulkObservableCollection<ContentItemViewModel>();
                foreach (var content in item.Content)
                {
                    timeCardItem.contentItems.Add(new ContentItemViewModel
                    {
                        Key = !string.IsNullOrEmpty(content.Key) ? content.Key + ":" : content.Key,
                        Value = content.Value
                    });
                }

            }

            options.Add(timeCardItem);
        }

        // Only the first card gets the first-item flag and its own time, title and circle margins.
        options.First().IsFirstItem = true;
        options.First().TimeMargin = new(0, 0, 5, 0);
        options.First().TitleMargin = new Thickness(5, 0, 5, 5);
        options.First().CircleMargin = new Thickness(0, 5, 0, 0);

        // The status is set to Normal before the card items are replaced.
        TimeLineCardViewModel.UpdateStatus(DataStatus.Normal);
        TimeLineCardViewModel.UpdateCardItems(options);
    }

    private async Task RequestKeyRemindersDataAsync()
    {
        // No request is sent when the plugin is hidden or no usable security is set.
        if (IsPluginVisible?.Invoke() != true || Security.IsNullOrBad(_security)) return;
        // Snapshot of the requested security; it is compared after the await so that a response
        // for a security replaced in the meantime is dropped.
        var criticalSecurity = _security;
        var keyRemindersProviderResult =
            await DataAccessor.QueryKeyRemindersDetailAsync(DataAccessor.ParameterFactory.Business.CreateKeyRemindersDetailParameter(_security)).ConfigureAwait(false);
        if (criticalSecurity != _security) return; //If the security changes order has been changed, discard the data.
        // A failed call or a missing value clears the cache, so later tab changes also show
        // NoData.
        if (keyRemindersProviderResult.InvokeCode == ResultCode.Failed || keyRemindersProviderResult?.Value == null)
        {
            _lastKeyRemindersResponse = null;
            TimeLineCardViewModel.UpdateStatus(DataStatus.NoData);
            return;
        }

        _lastKeyRemindersResponse = keyRemindersProviderResult.Value;

        // Filters the new data for the current tab.
        OnTabSelectionChangeHandler(_keyRemindersType);
    }

    public override async void Start()
    {
        // Builds the tabs first, then requests data for any security already set.
        UpdateTabItemsData();
        await RequestKeyRemindersDataAsync();
    }

    public override void Stop()
    {
    }
    
    /// <summary>
    /// Builds one tab per _tabItems entry, in list order.
    /// </summary>
    private void UpdateTabItemsData()
    {
        var options = _tabItems.Select(item => new CustomTabItemViewModel()
                                  {
                                      HeaderContent = Theme.Strings[item.Item1],
                                      Tag = item.Item2
                                  })
                              .ToList();
        CustomTabControlViewModel.UpdateTabItems(options);
    }
}
