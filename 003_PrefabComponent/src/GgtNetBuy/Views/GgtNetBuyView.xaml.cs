using Privotec.Core.Interfaces;
using Privotec.DataModel;
using Privotec.Table;
using Privotec.UI;
using PrefabComponent.Base;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GgtNetBuy.Views
{
    /// <summary>
    /// GgtNetBuyView.xaml 的交互逻辑
    /// </summary>
    public partial class GgtNetBuyView : BasePrefab
    {
        /// <summary>
        /// View of net buying through the Hong Kong stock connect: the title bar over the chart;
        /// the constructor only loads its XAML.
        /// </summary>
        public GgtNetBuyView()
        {
            // Loads the XAML content; named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
