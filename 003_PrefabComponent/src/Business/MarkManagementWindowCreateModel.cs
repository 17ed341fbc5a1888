/*
 * Bundles what is needed to create a mark management window: grid style, window style and column
 * creation data, each created with its defaults so none is null unless it is reassigned.
 */
namespace PrefabComponent.Business
{
    /// <summary>创建标注窗口数据模型</summary>
    public class MarkManagementWindowCreateModel
    {
        public MarkGridManagementStyleModel GridStyleModel { get; set; } = new MarkGridManagementStyleModel();
        public MarkWindowManagementStyleModel WindowStyleModel { get; set; } = new MarkWindowManagementStyleModel();
        public CreateMarkGridDataModel ColumnCreateModel { get; set; } = new CreateMarkGridDataModel();
    }

    public class MarkWindowManagementStyleModel
    {
        public string BranchbtnKey { get; set; } = string.Empty;
        public string BranchBtnBackgroundKey { get; set; } = string.Empty;
        public string WindowBackgroundKey { get; set; } = string.Empty;
        public string WindowTitleKey { get; set; } = string.Empty;
        public string WindowCloseButtonKey { get; set; } = string.Empty;
        /// <summary>
        /// The only numeric setting, 27 unless set; the string properties above hold resource keys
        /// and default to empty.
        /// </summary>
        public double GridBarMarginTop { get; set; } = 27;
    }
}
