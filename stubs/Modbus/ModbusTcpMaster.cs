// Stand-in for the Modbus TCP master library (no served package speaks Modbus): real Modbus TCP frames
// (MBAP header; function codes 1, 3, 5, 6) over the caller's TcpClient, one request at a time; an exception reply throws.
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace Modbus
{
    public class ModbusTcpMaster
    {
        private ushort TransactionId;

        public TcpClient Client { get; set; }

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] pdu = Send(slaveAddress, 1, startAddress, numberOfPoints);
            return Enumerable.Range(0, numberOfPoints).Select(i => (pdu[2 + i / 8] >> (i % 8) & 1) == 1).ToArray();
        }

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] pdu = Send(slaveAddress, 3, startAddress, numberOfPoints);
            return Enumerable.Range(0, numberOfPoints).Select(i => (ushort)(pdu[2 + 2 * i] << 8 | pdu[3 + 2 * i])).ToArray();
        }

        public void WriteSingleCoil(byte slaveAddress, ushort coilAddress, bool value)
        {
            Send(slaveAddress, 5, coilAddress, value ? 0xFF00 : 0);
        }

        public void WriteSingleRegister(byte slaveAddress, ushort registerAddress, ushort value)
        {
            Send(slaveAddress, 6, registerAddress, value);
        }

        private byte[] Send(byte slaveAddress, byte functionCode, ushort address, int value)
        {
            NetworkStream stream = Client.GetStream();
            TransactionId++;
            stream.Write(new byte[]
            {
                (byte)(TransactionId >> 8), (byte)TransactionId, 0, 0, 0, 6, slaveAddress,
                functionCode, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value
            });

            byte[] header = new byte[7];
            stream.ReadExactly(header);
            byte[] pdu = new byte[(header[4] << 8 | header[5]) - 1];
            stream.ReadExactly(pdu);
            // Here any reply with a different function code counts as an exception reply and
            // throws IOException; the library's master throws its own slave-exception type for
            // such a reply.
            if (pdu[0] != functionCode)
            {
                throw new IOException($"Modbus exception reply to function {functionCode}: code {pdu[1]}");
            }
            return pdu;
        }
    }
}
