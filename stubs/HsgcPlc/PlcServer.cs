// Stand-in for one HSGC controller (a device, not rebuilt): a plain Modbus TCP server with 65536 coils and
// 65536 holding registers, zero at start and changed only by writes; function codes 1, 3, 5, 6, an
// illegal-function exception reply to others; several clients at once.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace HsgcPlc
{
    public class PlcServer
    {
        public bool[] Coils { get; set; } = new bool[65536];

        public ushort[] Registers { get; set; } = new ushort[65536];

        public int Port { get; set; }

        public void Start(IPEndPoint endpoint)
        {
            TcpListener listener = new TcpListener(endpoint);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client = await listener.AcceptTcpClientAsync();
                    _ = Serve(client);
                }
            });
        }

        private async Task Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                byte[] header = new byte[7];
                try
                {
                    while (true)
                    {
                        await stream.ReadExactlyAsync(header);
                        byte[] pdu = new byte[(header[4] << 8 | header[5]) - 1];
                        await stream.ReadExactlyAsync(pdu);
                        byte[] reply = Answer(pdu);
                        header[4] = (byte)((reply.Length + 1) >> 8);
                        header[5] = (byte)(reply.Length + 1);
                        await stream.WriteAsync(header.Concat(reply).ToArray());
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private byte[] Answer(byte[] pdu)
        {
            int Word(int at) => pdu[at] << 8 | pdu[at + 1];

            lock (this)
            {
                switch (pdu[0])
                {
                    case 1:
                        byte[] bits = new byte[2 + (Word(3) + 7) / 8];
                        bits[0] = 1;
                        bits[1] = (byte)(bits.Length - 2);
                        for (int i = 0; i < Word(3); i++)
                        {
                            bits[2 + i / 8] |= (byte)((Coils[Word(1) + i] ? 1 : 0) << (i % 8));
                        }
                        return bits;
                    case 3:
                        byte[] words = new byte[2 + 2 * Word(3)];
                        words[0] = 3;
                        words[1] = (byte)(words.Length - 2);
                        for (int i = 0; i < Word(3); i++)
                        {
                            words[2 + 2 * i] = (byte)(Registers[Word(1) + i] >> 8);
                            words[3 + 2 * i] = (byte)Registers[Word(1) + i];
                        }
                        return words;
                    case 5:
                        Coils[Word(1)] = Word(3) == 0xFF00;
                        return pdu;
                    case 6:
                        Registers[Word(1)] = (ushort)Word(3);
                        return pdu;
                    default:
                        return new byte[] { (byte)(pdu[0] | 0x80), 1 };
                }
            }
        }
    }
}
