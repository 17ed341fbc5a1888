using Privotec.UI;
using Privotec.UnifiedControl.Sdk;
using Newtonsoft.Json;
using OxyPlot;
using System;
using System.Windows.Media.Imaging;

namespace PrefabComponent.UI.ChartModel
{
    /// <summary> 图形配置属性 </summary>
    public class ChartDrawAttr
    {
        /// <summary> uuid </summary>
        [JsonProperty(PropertyName = "uuid")]
        public virtual string Uuid { get; set; }

        /// <summary> 脚本 </summary>
        [JsonProperty(PropertyName = "scripstr")]
        public virtual string Scripstr { get; set; }

        /// <summary> icon </summary>
        [JsonProperty(PropertyName = "icon")]
        public virtual string Icon { get; set; }

        /// <summary> 线型 </summary>
        [JsonProperty(PropertyName = "linetype")]
        public virtual string LineType { get; set; }

        /// <summary> 颜色 </summary>
        [JsonProperty(PropertyName = "color")]
        public virtual string Color { get; set; }

        /// <summary> 粗度</summary>
        [JsonProperty(PropertyName = "thick")]
        public virtual string Thick { get; set; }

        /// <summary> 位置 </summary>
        [JsonProperty(PropertyName = "position")]
        public virtual string Position { get; set; }

        /// <summary> 脚本名称 </summary>
        [JsonProperty(PropertyName = "scripname")]
        public virtual string Scripname { get; set; }
    }
    /// <summary> 图形属性:系列 </summary>
    public class LineSerie : ChartDrawAttr
    {
        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json serializes it under its C# name.
        /// </summary>
        public OxyPlot.Series.Series Serie { get; set; }
    }
    /// <summary> 图形属性:柱状 </summary>
    public class ColumnSerie : ChartDrawAttr
    {
        /// <summary>
        /// Same shape as LineSerie; only the type tells column and line series apart.
        /// </summary>
        public OxyPlot.Series.Series Serie { get; set; }
    }

    /// <summary> List列表项-选择 </summary>
    public class ChartSelectLabelModel : IconTextActionModel
    {
        /// <summary> 点击 </summary>
        public Action<ChartSelectLabelModel, BitmapImage?, ScriptIconRef?> ClickCommand { get; set; }

        /// <summary> 重命名点击 </summary>
        public Action<ChartSelectLabelModel> RenameClickCommand { get; set; }

        /// <summary> 删除点击 </summary>
        public Action<ChartSelectLabelModel> DeleteClickCommand { get; set; }

        /// <summary> 选择点击 </summary>
        public Action<ChartSelectLabelModel, bool>? SelectClickCommand { get; set; }

        /// <summary> 线型点击 </summary>
        public Action<ChartSelectLabelModel> TypeClickCommand { get; set; }

        /// <summary> 颜色点击 </summary>
        public Action<ChartSelectLabelModel> ColorClickCommand { get; set; }

        /// <summary> 粗细点击 </summary>
        public Action<ChartSelectLabelModel> ThickClickCommand { get; set; }

        /// <summary> 主次图点击 </summary>
        public Action<ChartSelectLabelModel> AxisClickCommand { get; set; }

        /// <summary> 图标点击 </summary>
        public Action<ChartSelectLabelModel> IconClickCommand { get; set; }


        /// <summary> 线型 </summary>
        public SignalRef? LineType { get; set; }

        /// <summary> 颜色 </summary>
        public SignalRef? Color { get; set; }

        /// <summary> 粗度</summary>
        public SignalRef? Thick { get; set; }

        /// <summary> 位置 </summary>
        public SignalRef? Position { get; set; }

        /// <summary> 脚本 </summary>
        public ScriptMsgRef? ScriptModel { get; set; }


        /// <summary> UUID</summary>
        public string UUID { get; set; }

        /// <summary> 序列 </summary>
        public OxyPlot.Series.Series? Serie { get; set; }

        /// <summary> Y轴 </summary>
        public Axis? YAxis { get; set; }
    }
}
