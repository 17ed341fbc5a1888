/*
 * Wraps a supplied asynchronous delegate as a pipeline step; whatever context the delegate returns
 * becomes the step's result, and Start and Stop do nothing.
 */
using PrefabComponent.Interfaces;
using System;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class DataRequestStep(Func<ProcessContext, Task<ProcessContext>> requestAction) : IProcessStep, IPrefab
{
    private readonly Func<ProcessContext, Task<ProcessContext>> _requestAction = requestAction;

    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        return await _requestAction(context);
    }

    public void Start() { }

    public void Stop() { }
}
