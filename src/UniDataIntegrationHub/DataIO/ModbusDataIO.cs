/*
 * Runs named methods on a protocol master by reflection. LoadingPipeline must supply the pipeline
 * before ExecuteAsync, which queues the call onto the pipeline's thread and yields its result.
 */
using System.Reflection;
using System.Threading.Tasks;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Protocol;
using UniDataIntegrationHub.Shared.DataService;

namespace UniDataIntegrationHub.DataIO
{
    public class ModbusDataIO : IDataIO
    {
        public string Name { get; set; }

        public Pipeline Pipeline { get; set; }

        public void Init(object cfg, string name)
        {
            Name = name;
        }

        public void LoadingPipeline(Pipeline pipeline)
        {
            Pipeline = pipeline;
        }

        /// <summary>Calls the master's method of that name through the pipeline.</summary>
        public Task<object> ExecuteAsync(MethodParameters method)
        {
            // DoNotWrapExceptions makes a failing master method fault the task with its own
            // exception rather than TargetInvocationException.
            return Pipeline.Send(master => master.GetType().GetMethod(method.MethodName)
                .Invoke(master, BindingFlags.DoNotWrapExceptions, null, method.Parameters, null));
        }
    }
}
