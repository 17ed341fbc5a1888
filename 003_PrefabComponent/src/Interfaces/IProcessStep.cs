using System.Threading.Tasks;
using PrefabComponent.Orchestrator;

namespace PrefabComponent.Interfaces
{
    /// <summary>
    /// One step of an Orchestrator pipeline: works on the shared context and can be started and
    /// stopped with the pipeline.
    /// </summary>
    public interface IProcessStep
    {
        Task<ProcessContext> ExecuteAsync(ProcessContext context);

        void Start();

        void Stop();
    }
}
