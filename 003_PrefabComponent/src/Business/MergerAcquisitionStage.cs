/*
 * Holds a stage's header key and process code, plus a view model whose stage defaults to
 * "MergersAcquisitions.Stage.All".
 */
namespace PrefabComponent.Business;


internal class MergerAcquisitionStage
{
    public string HeaderKey { get; set; }
    public string ProcessCode { get; set; }
}

internal class MergerAcquisitionViewModel
{
    public string MergerAcquisitionStage { get; set; } = "MergersAcquisitions.Stage.All";

}
