/*
 * Configured by Init; Create then builds its Pipeline over a connector.
 */
using UniDataIntegrationHub.Protocol;

namespace UniDataIntegrationHub.Interfaces
{
    public interface IProtocol
    {
        Pipeline Pipeline { get; }

        void Init(object cfg, object usrCfg);

        void Create(object connector);
    }
}
