using System;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using HsgcPlc;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.DataAggregator;
using UniLib.Modules;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UniLib.Tests
{
    /// <summary>The module as the program creates it, against the controller stand-in on free loopback ports.</summary>
    public class HsgcTests
    {
        /// <summary>
        /// No test stops these servers; they keep listening for the life of the test process.
        /// </summary>
        private static readonly PlcServer Hsgc1 = Serve();

        private static readonly PlcServer Hsgc2 = Serve();

        static HsgcTests()
        {
            // Each module's monitor (HSGC.MonitorConnections) holds a pool thread for good, and these tests start several modules in one process.
            ThreadPool.SetMinThreads(32, 32);
        }

        #region helpers

        private static PlcServer Serve()
        {
            PlcServer server = new PlcServer();
            // Port 0 lets the system choose a free port, which Start records in Port.
            server.Start(new IPEndPoint(IPAddress.Loopback, 0));
            return server;
        }

        /// <summary>
        /// HSGC2's port is a parameter so one test can point that controller at a port where
        /// nothing listens.
        /// </summary>
        private static void PointSettings(int hsgc2Port)
        {
            Environment.SetEnvironmentVariable("HSGC1_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("HSGC1_PORT", Hsgc1.Port.ToString());
            Environment.SetEnvironmentVariable("HSGC2_HOST", "127.0.0.1");
            Environment.SetEnvironmentVariable("HSGC2_PORT", hsgc2Port.ToString());
        }

        private static HSGC Start()
        {
            PointSettings(Hsgc2.Port);
            return new HSGC();
        }

        /// <summary>
        /// Console.Out is swapped for a synchronized writer over a StringWriter. The returned
        /// function takes the lock on that writer, so a read of the buffer cannot overlap a write
        /// from another thread.
        /// </summary>
        private static Func<string> CaptureConsole()
        {
            StringWriter output = new StringWriter();
            TextWriter console = TextWriter.Synchronized(output);
            Console.SetOut(console);
            return () =>
            {
                lock (console)
                {
                    return output.ToString();
                }
            };
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Checks up to 200 times, 50 ms apart, for about 10 seconds. The final Assert checks
            // once more, so a timeout fails the test.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        private static DataPoint Point(HSGC hsgc, string name)
        {
            // Single throws if the name is missing or appears twice.
            return hsgc.dataPool.DataPoints.Single(x => x.Entry.Name == name);
        }

        private static ModuleDataPointParameter Parameter(HSGC hsgc, string module, string name)
        {
            return hsgc.DataPointAggregator.ModuleDataPoints.Single(x => x.Entry.Name == module).Parameters.Single(x => x.Entry.Name == name);
        }

        #endregion

        [Fact]
        public void ReadsBothControllersIntoTheDataPool()
        {
            Hsgc1.Coils[10009] = true;
            Hsgc1.Registers[544] = 7;
            Hsgc2.Registers[2532] = 180;
            Hsgc2.Registers[2533] = 3;
            for (int i = 0; i < 15; i++)
            {
                // Registers 924 to 938 get 100 to 114, so the point numbered i+1 (1 to 15) is
                // expected to read 100+i.
                Hsgc1.Registers[924 + i] = (ushort)(100 + i);
            }

            HSGC hsgc = Start();

            // A coil or a register read alone arrives as a bare bool or ushort, because Poll
            // unwraps one-element arrays; the two-register point stays a ushort[].
            WaitFor(() => Equals(Point(hsgc, "炉内有瓶").Value, true)
                && Equals(Point(hsgc, "当前压力").Value, (ushort)7)
                && Point(hsgc, "加热炉温度显示").Value is ushort[] registers && registers.SequenceEqual(new ushort[] { 180, 3 })
                && Enumerable.Range(0, 15).All(i => Equals(Point(hsgc, $"炉位{i + 1}平衡时间显示").Value, (ushort)(100 + i))));
        }

        [Fact]
        public async Task WritesADataPointToItsController()
        {
            Hsgc1.Coils[29169] = false;
            Hsgc2.Registers[1544] = 0;
            HSGC hsgc = Start();

            await Point(hsgc, "启动运行").WriteAsync(true);
            // 70 is an int. WriteAsync converts it to the type of the Write method's last
            // parameter before sending.
            await Point(hsgc, "加热炉温度设置").WriteAsync(70);

            Assert.True(Hsgc1.Coils[29169]);
            Assert.Equal(70, Hsgc2.Registers[1544]);
            // This point has no Write method. WriteAsync throws before returning a task, and
            // ThrowsAsync still records it because the throw happens inside the lambda.
            await Assert.ThrowsAsync<InvalidOperationException>(() => Point(hsgc, "当前压力").WriteAsync((ushort)5));
        }

        [Fact]
        public async Task ModuleParametersFollowAndWriteTheirDataPoints()
        {
            Hsgc2.Registers[1544] = 0;
            Hsgc2.Registers[2737] = 0;
            HSGC hsgc = Start();

            ModuleDataPointParameter furnace = Parameter(hsgc, "加热炉", "加热炉温度");
            await furnace.SetAsync((ushort)90);
            Assert.Equal(90, Hsgc2.Registers[1544]);
            // Value is stored only after the write through the data point has completed.
            Assert.Equal((ushort)90, furnace.Value);

            ModuleDataPointParameter bottle = Parameter(hsgc, "顶空瓶号", "顶空瓶号");
            // (ushort)41 has the right type but lies outside the parameter's MinValue..MaxValue,
            // and the int 5 has the wrong type, so both are refused before any write.
            await Assert.ThrowsAsync<ArgumentException>(() => bottle.SetAsync((ushort)41));
            await Assert.ThrowsAsync<ArgumentException>(() => bottle.SetAsync(5));
            await bottle.SetAsync((ushort)5);
            Assert.Equal((ushort)5, bottle.Value);

            // A bool parameter bound to a register point: ToType converts the polled ushort, so 0
            // gives false and any nonzero value, such as 3, gives true.
            ModuleDataPointParameter signal = Parameter(hsgc, "顶空进样信号", "进样时间显示");
            WaitFor(() => Equals(signal.Value, false));
            Hsgc2.Registers[2737] = 3;
            WaitFor(() => Equals(signal.Value, true));
        }

        [Fact]
        public void StartsAndReportsAControllerThatRefuses()
        {
            // Binds port 0 only to learn a free port, then stops listening, so a connection to
            // that port is refused.
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            int deadPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();
            Hsgc1.Registers[544] = 12;
            Func<string> output = CaptureConsole();

            PointSettings(deadPort);
            HSGC hsgc = new HSGC();

            WaitFor(() => Equals(Point(hsgc, "当前压力").Value, (ushort)12));
            // Waits for the module's console report of a False connector state, while the
            // reachable controller's points keep polling.
            WaitFor(() => output().Contains("连接器状态:False"));
            // The refused controller's point is never read, so its Value stays null. The parameter
            // bound to it keeps its Defvalue, which the test expects to be 65.
            Assert.Null(Point(hsgc, "加热炉温度显示").Value);
            Assert.Equal((ushort)65, Parameter(hsgc, "加热炉", "加热炉温度").Value);
        }

        [Fact]
        public async Task MainTakesTypedCommands()
        {
            Hsgc1.Coils[29169] = false;
            Hsgc1.Registers[544] = 33;
            Hsgc2.Registers[1544] = 0;
            Func<string> output = CaptureConsole();
            // Lines written to this pipe become Console.In for Main. Disposing the writer closes
            // the pipe, so ReadLine returns null and Main returns.
            AnonymousPipeServerStream pipe = new AnonymousPipeServerStream(PipeDirection.Out);
            Console.SetIn(new StreamReader(new AnonymousPipeClientStream(PipeDirection.In, pipe.ClientSafePipeHandle)));
            StreamWriter typed = new StreamWriter(pipe) { AutoFlush = true };
            PointSettings(Hsgc2.Port);

            Task main = Task.Run(Program.Main);
            typed.WriteLine("启动运行=true");
            typed.WriteLine("加热炉.加热炉温度=90");
            // This point has no Write method, so Main reports this line as refused and goes on
            // reading.
            typed.WriteLine("当前压力=1");

            WaitFor(() => Hsgc1.Coils[29169] && Hsgc2.Registers[1544] == 90);
            // An empty line is sent on every try, because the first dump may come before the point
            // has been polled to 33.
            WaitFor(() =>
            {
                typed.WriteLine();
                return output().Contains("当前压力 = 33");
            });
            typed.Dispose();
            // WaitAsync throws a TimeoutException if Main has not returned within 5 seconds of the
            // input closing.
            await main.WaitAsync(TimeSpan.FromSeconds(5));
            Assert.Contains("refused '当前压力=1'", output());
        }
    }
}
