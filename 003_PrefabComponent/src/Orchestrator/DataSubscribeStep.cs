/*
 * Subscribes the securities list stored under the shared key "Securities" each time it executes
 * and passes the context on unchanged. Stop runs the unsubscribe action, undoing what ExecuteAsync
 * set up.
 */
using Privotec.Core;
using PrefabComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class DataSubscribeStep(Func<List<Security>, bool> subscribeFunc, Action unsubscribeAction) : IProcessStep, IPrefab
{
    private readonly Func<List<Security>, bool> _subscribeFunc = subscribeFunc;
    private readonly Action _unsubscribeAction = unsubscribeAction;

    public Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        var subscribeSecurities = context.GetSharedData<List<Security>>("Securities");
        _subscribeFunc(subscribeSecurities);
        return Task.FromResult(context);
    }

    public void Start() { }

    public void Stop()
    {
        _unsubscribeAction();
    }
}
