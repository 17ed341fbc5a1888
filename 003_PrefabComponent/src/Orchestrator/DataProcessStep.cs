/*
 * Drains every item currently in a shared concurrent queue into one batch and passes it to a
 * handler, leaving the context itself untouched.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Interface.Models;
using PrefabComponent.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class DataProcessStep(ConcurrentQueue<IRealtimeSubScribeData> dataQueue, Func<List<IRealtimeSubScribeData>, Task> handleDataFunc) : IProcessStep, IPrefab
{
    private readonly ConcurrentQueue<IRealtimeSubScribeData> _dataQueue = dataQueue;
    private readonly Func<List<IRealtimeSubScribeData>, Task> _handleDataFunc = handleDataFunc;

    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        var subscribedData = new List<IRealtimeSubScribeData>();
        // TryDequeue stops once the queue is empty, so items enqueued by producers mid-drain may
        // join this batch or wait for the next run.
        while (_dataQueue.TryDequeue(out var data))
        {
            subscribedData.Add(data);
        }

        if (subscribedData.Count > 0)
        {
            await _handleDataFunc(subscribedData);
        }

        return context;
    }

    public void Start() { }

    public void Stop() { }
}
