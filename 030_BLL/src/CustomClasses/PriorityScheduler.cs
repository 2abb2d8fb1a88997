using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BLL
{
    /// <summary>
    /// Runs tasks on its own background threads at a given thread priority, so background work
    /// started at login (machine registration, analytics) does not compete with the UI.
    /// Lowest/BelowNormal/AboveNormal/Highest are shared instances; threads start on first use.
    /// </summary>
    public class PriorityScheduler : TaskScheduler
    {
        public static readonly PriorityScheduler Lowest = new PriorityScheduler(ThreadPriority.Lowest);
        public static readonly PriorityScheduler BelowNormal = new PriorityScheduler(ThreadPriority.BelowNormal);
        public static readonly PriorityScheduler AboveNormal = new PriorityScheduler(ThreadPriority.AboveNormal);
        public static readonly PriorityScheduler Highest = new PriorityScheduler(ThreadPriority.Highest);

        private readonly BlockingCollection<Task> tasks = new BlockingCollection<Task>();
        private readonly ThreadPriority priority;
        private readonly int maximumConcurrency = Math.Max(1, Environment.ProcessorCount);
        private Thread[] threads;

        public PriorityScheduler(ThreadPriority priority)
        {
            this.priority = priority;
        }

        public override int MaximumConcurrencyLevel => maximumConcurrency;

        protected override IEnumerable<Task> GetScheduledTasks() => tasks;

        protected override void QueueTask(Task task)
        {
            tasks.Add(task);
            if (threads != null) return;
            lock (tasks)
            {
                if (threads != null) return;
                var started = new Thread[maximumConcurrency];
                for (int i = 0; i < started.Length; i++)
                {
                    started[i] = new Thread(() =>
                    {
                        foreach (Task t in tasks.GetConsumingEnumerable())
                            TryExecuteTask(t);
                    })
                    { Name = $"PriorityScheduler: {priority} {i}", Priority = priority, IsBackground = true };
                    started[i].Start();
                }
                threads = started;
            }
        }

        // Never inline: the task runs at this scheduler's priority, not the caller's.
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;
    }
}
