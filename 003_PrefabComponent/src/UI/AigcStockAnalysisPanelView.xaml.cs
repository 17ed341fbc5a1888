namespace PrefabComponent.UI
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using PrefabComponent.Base;

    /// <summary>
    /// AigcStockAnalysisPanelView.xaml的交互逻辑
    /// </summary>
    public partial class AigcStockAnalysisPanelView : BasePrefab, IComponentConnector
    {
        /// <summary>
        /// 初始化<see cref="AigcStockAnalysisPanelView"/>类的新实例
        /// </summary>
        public AigcStockAnalysisPanelView()
        {
            // Loads the markup: the title bar over the limit reason and disclaimer, or the short
            // profile.
            InitializeComponent();
        }
    }
}
