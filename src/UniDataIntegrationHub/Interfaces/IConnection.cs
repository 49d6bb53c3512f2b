/*
 * A link set up with an address, then connected, exposing its client as Connector.
 */
using UniDataIntegrationHub.Shared.DataConnector;

namespace UniDataIntegrationHub.Interfaces
{
    public interface IConnection
    {
        bool Connected { get; }

        object Connector { get; }

        void Init(object cfg, ConnectionAddress address);

        void Connect();
    }
}
