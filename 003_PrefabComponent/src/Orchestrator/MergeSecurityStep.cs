/*
 * Replaces the context's securities with a new collection that holds each security once by default
 * equality, so A, B, A becomes two entries.
 */
using Privotec.Core;
using PrefabComponent.Interfaces;
using System.Threading.Tasks;
using System.Linq;

namespace PrefabComponent.Orchestrator;

public class MergeSecurityStep : IProcessStep, IPrefab
{
    public void Start()
    { }

    public void Stop()
    { }

    public Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        var securities = context.Securities;
        context.Securities = [.. securities.Distinct()];

        return Task.FromResult(context);
    }
}
