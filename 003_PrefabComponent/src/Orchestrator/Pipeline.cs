/*
 * Runs an ordered list of process steps against one ProcessContext that they all share. AddStep
 * appends steps, and ExecuteAsync runs them in the order they were added. Start and Stop call
 * every step synchronously, also in that order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrefabComponent.AIStock.LimitUpLadder.Models;
using PrefabComponent.AIStock.LimitUpLadder.Models.Entities;
using PrefabComponent.Interfaces;
using PrefabComponent.Orchestrator;

namespace PrefabComponent.Orchestrator
{
    public class Pipeline
    {
        private readonly List<IProcessStep> _steps = new List<IProcessStep>();
        public ProcessContext Context { get; set; } = new ProcessContext();

        public void AddStep(IProcessStep step)
        {
            _steps.Add(step);
        }

        public async Task ExecuteAsync()
        {
            foreach (var step in _steps)
            {
                // Each step is awaited before the next one begins, so a later step sees whatever
                // earlier steps wrote into Context. An exception thrown by a step ends the loop,
                // and the remaining steps do not run.
                await step.ExecuteAsync(Context);
            }
        }

        /// <summary>
        /// 启动所有管道中的步骤.
        /// </summary>
        public void Start()
        {
            foreach (var step in _steps)
            {
                step.Start();
            }
        }

        /// <summary>
        /// 停止所有管道中的步骤.
        /// </summary>
        public void Stop()
        {
            foreach (var step in _steps)
            {
                step.Stop();
            }
        }
    }
}
