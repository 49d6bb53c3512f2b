// Stand-in for the Modbus TCP master library that UniDataIntegrationHub calls (no served package speaks Modbus):
// just the factory method that ModbusProtocol asks for by name.
using System.Net.Sockets;

namespace Modbus
{
    public class ModbusFactory
    {
        public ModbusTcpMaster CreateMaster(TcpClient client)
        {
            return new ModbusTcpMaster { Client = client };
        }
    }
}
