using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace UniDataIntegrationHub.Protocol
{
    /// <summary>The queue through which requests reach one master, one at a time, on a background thread of its own.</summary>
    public class Pipeline
    {
        private readonly BlockingCollection<Action> Requests;

        public Pipeline(object master, int maxSendQueue)
        {
            Master = master;
            Requests = new BlockingCollection<Action>(maxSendQueue);
            new Thread(() =>
            {
                foreach (Action request in Requests.GetConsumingEnumerable())
                {
                    request();
                }
            }) { IsBackground = true }.Start();
        }

        public object Master { get; set; }

        /// <summary>Queues a request on the master; answers with its result or its error.</summary>
        public Task<object> Send(Func<object, object> request)
        {
            TaskCompletionSource<object> answer = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            Requests.Add(() =>
            {
                try
                {
                    answer.SetResult(request(Master));
                }
                catch (Exception ex)
                {
                    answer.SetException(ex);
                }
            });
            return answer.Task;
        }
    }
}
