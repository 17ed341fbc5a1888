/*
 * Holds one stock's tag data for binding. The CommunityToolkit.Mvvm generator turns each
 * [ObservableProperty] field into a public property that raises change notifications, which needs
 * the class to be partial. IsLimitUp is a plain field, so changing it notifies nothing.
 */
using Privotec.Table;
using Privotec.Core;
using Privotec.Core.DataModel;
using Privotec.Core.Interfaces;
using PrefabComponent.Base;
using CommunityToolkit.Mvvm.ComponentModel;

namespace PrefabComponent.Business
{
    public partial class StockTagModel : BaseModel
    {

        /// <summary>
        /// 股票名称。
        /// </summary>
        [ObservableProperty]
        private string stockName;
        /// <summary>
        /// 涨停类型。
        /// </summary>
        [ObservableProperty]
        private string limitUpType;
        /// <summary>
        /// 涨停状态。
        /// </summary>
        [ObservableProperty]
        private string limitUpStatus;
        /// <summary>
        /// 涨跌幅
        /// </summary>
        [ObservableProperty]
        private double risePercentage;
        /// <summary>
        /// 是否为涨停状态。
        /// </summary>
        public bool IsLimitUp;

        /// <summary>
        /// Replacing the whole object raises notification, but changes inside it do not.
        /// </summary>
        [ObservableProperty]
        private Security security;

    }
}
