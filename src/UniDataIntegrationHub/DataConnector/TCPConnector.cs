/*
 * Wraps a TcpClient as a connection. Init stores the address and Connect dials it, so Init must
 * come first. The client itself is handed out as Connector for the protocol to build a master on.
 */
using System.Net.Sockets;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataConnector;

namespace UniDataIntegrationHub.DataConnector
{
    public class TCPConnector : IConnection
    {
        public ConnectionAddress Address { get; set; }

        public TcpClient Client { get; set; } = new TcpClient();

        public object Connector => Client;

        public bool Connected => Client.Connected;

        public void Init(object cfg, ConnectionAddress address)
        {
            Address = address;
        }

        public void Connect()
        {
            try
            {
                Client.Connect(Address.Hostname, Address.Port);
            }
            catch (SocketException)
            {
                // Left unconnected: Connected stays false for the module's monitor to report.
            }
        }
    }
}
