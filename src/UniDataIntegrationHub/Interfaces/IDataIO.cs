/*
 * A named channel that takes a protocol pipeline, then executes method calls through it
 * asynchronously.
 */
using System.Threading.Tasks;
using UniDataIntegrationHub.Protocol;
using UniDataIntegrationHub.Shared.DataService;

namespace UniDataIntegrationHub.Interfaces
{
    public interface IDataIO
    {
        string Name { get; }

        void Init(object cfg, string name);

        void LoadingPipeline(Pipeline pipeline);

        Task<object> ExecuteAsync(MethodParameters method);
    }
}
