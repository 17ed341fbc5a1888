/*
 * Runs queued async jobs one after another on a single background loop. EnqueueTask adds a job and
 * releases the semaphore, and the loop waits for a permit and then drains every queued job in
 * enqueue order. Start must run before Stop, because Stop awaits the loop task that Start creates.
 */
#region

using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace PrefabComponent.Util.Tools;

public class TaskQueue
{
    private readonly ConcurrentQueue<Func<Task>> _tasks = new();
    private readonly SemaphoreSlim _signal = new(0); // 用于协调线程和同步

    private Task _processingTask;
    private bool _running;

    public void Start()
    {
        _running = true;
        _processingTask = Task.Run(ProcessQueueAsync);
    }

    // 将任务加入队列
    public void EnqueueTask(Func<Task> task)
    {
        _tasks.Enqueue(task);
        _signal.Release(); // 通知任务队列中有新任务
    }

    // 停止任务队列并取消等待
    public async Task Stop(Action onCompletionCallback)
    {
        _running = false;
        _signal.Release(); // 在停止前释放信号，确保线程可以退出循环

        await _processingTask;

        onCompletionCallback?.Invoke();
        // 任务队列已经停止
    }

    // 队列处理任务的异步方法
    private async Task ProcessQueueAsync()
    {
        // The loop keeps running after Stop while jobs remain, so jobs queued earlier still run; a
        // failing job is written to the console and the loop goes on.
        while (_running || !_tasks.IsEmpty)
        {
            await _signal.WaitAsync(); // 等待新的任务

            while (_tasks.TryDequeue(out var task))
            {
                try
                {
                    await task(); // 执行任务
                }
                catch (Exception ex)
                {
                    // 异常处理，确保不会因异常导致任务队列停止
                    Console.WriteLine($"任务执行失败: {ex.Message}");
                }

                // 如果任务队列为空并且没有停止信号，继续等待新任务
                if (_tasks.IsEmpty && _running) _signal.Release();
            }
        }
    }
}
