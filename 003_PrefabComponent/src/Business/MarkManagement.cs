/*
 * Builds the mark-management grid from the window config and hands it to
 * MarkHelper.ShowMarkManagementFunc. Nothing happens while that function is unset.
 */
using Newtonsoft.Json;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Opens the mark-management window: a ControlDataGrid over a MarkManagementGridViewModel built
    /// from MarkHelper.CreateMarkManageWindowConfig, shown through MarkHelper.ShowMarkManagementFunc.
    /// </summary>
    internal static class MarkManagement
    {
        public static void ShowMarkManagementWindow()
        {
            if (MarkHelper.ShowMarkManagementFunc == null)
            {
                return;
            }

            // An empty config string gives the default create model; otherwise the JSON string is
            // deserialized into one.
            var config = string.IsNullOrEmpty(MarkHelper.CreateMarkManageWindowConfig)
                ? new MarkManagementWindowCreateModel()
                : JsonConvert.DeserializeObject<MarkManagementWindowCreateModel>(MarkHelper.CreateMarkManageWindowConfig);
            var grid = new ControlDataGrid { DataContext = new MarkManagementGridViewModel(config.ColumnCreateModel) };
            MarkHelper.ShowMarkManagementFunc(grid);
        }
    }
}
