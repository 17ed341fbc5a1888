/*
 * Keeps the observable state of a date selector: whether it picks one date or a range, the chosen
 * date or start and end dates, optional lower and upper limits, and the text settings used to show
 * them. The properties hold no checks of their own, so limits and the order of start and end are
 * left to whoever reads them.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model.TitleBar
{
    /// <summary>
    /// State of a title-bar date selector: one date or a range, its limits, format and placeholders.
    /// </summary>
    public partial class DateSelectorModel : BaseModel
    {
        [ObservableProperty]
        private bool isRangeMode;

        /// <summary>
        /// A .NET custom format string: four-digit year, then two-digit month and two-digit day,
        /// joined by hyphens.
        /// </summary>
        [ObservableProperty]
        private string dateFormat = "yyyy-MM-dd";

        [ObservableProperty]
        private bool allowPastDates = true;

        [ObservableProperty]
        private bool allowFutureDates = true;

        [ObservableProperty]
        private string rangeSeparator = " - ";

        [ObservableProperty]
        private string singleDatePlaceholder;

        [ObservableProperty]
        private string startDatePlaceholder;

        [ObservableProperty]
        private string endDatePlaceholder;

        /// <summary>
        /// Nullable, so null stands for no date chosen yet; the same holds for the start, end,
        /// minimum and maximum dates below.
        /// </summary>
        [ObservableProperty]
        private DateTime? selectedDate;

        [ObservableProperty]
        private DateTime? startDate;

        [ObservableProperty]
        private DateTime? endDate;

        [ObservableProperty]
        private DateTime? minDate;

        [ObservableProperty]
        private DateTime? maxDate;
    }
}
