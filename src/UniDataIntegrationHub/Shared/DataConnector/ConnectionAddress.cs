/*
 * Host name and TCP port that a connector dials.
 */
namespace UniDataIntegrationHub.Shared.DataConnector
{
    public class ConnectionAddress
    {
        public string Hostname { get; set; }

        public int Port { get; set; }
    }
}
