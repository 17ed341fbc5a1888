/*
 * Holds eight settable name strings for limit-up and limit-down fields; all start null, with no
 * defaults or validation.
 */
namespace PrefabComponent.Business
{
    public class LimitUpIntensityFieldsName
    {
        public string TodayName { get; set; }

        public string YesterdayName { get; set; }

        public string LimitUpCountName { get; set; }

        public string LimitDownCountName { get; set; }

        public string LimitUpLockingRateName { get; set; }

        public string LimitDownLockingRateName { get; set; }

        public string LimitUpFailedName { get; set; }

        public string LimitDownFailedName { get; set; }
    }
}
