/*
 * Builds and starts a fixed acquisition setup for two Modbus TCP devices: two TCP connectors, a
 * Modbus master protocol bound to each connector, and a Modbus data IO loaded with each protocol's
 * pipeline, named "HSGC1" and "HSGC2". Init then declares data entries, each naming one of those
 * data IOs, a read call and, for writable points, a write call. It hands them with the data IOs to
 * the DataPool and runs it. It then groups some of those points into module entries and builds a
 * DataPointAggregator over the pool's points. Each layer takes an object produced by the one
 * before it, so the steps run in that order, while a background task reports disconnected
 * connectors once a second.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UniDataIntegrationHub.AbstractFactory;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.DataAggregator;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataAggregator;
using UniDataIntegrationHub.Shared.DataConnector;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.DataService;
using UniDataIntegrationHub.Shared.Protocol;

namespace UniLib.Modules
{
    /// <summary>
    /// Holds the whole two-device setup. Creating an instance connects both devices and runs the
    /// data pool before the constructor returns. Only code in the same assembly can create one,
    /// because the constructor is internal.
    /// </summary>
    public class HSGC
    {
        /// <summary>
        /// Null until the last steps of Init, where it is assigned after the data pool is running,
        /// so code reading it during construction would see null.
        /// </summary>
        internal DataPointAggregator DataPointAggregator { get; set; }

        /// <summary>
        /// Filled by Init in the order connector1, connector2, and read by the monitor loop on a
        /// thread-pool thread.
        /// </summary>
        private List<IConnection> Connections { get; set; } = new List<IConnection>();

        /// <summary>
        /// Holds the protocols in the same order as Connections: index 0 is bound to connector1 and
        /// index 1 to connector2.
        /// </summary>
        private List<IProtocol> Protocols { get; set; } = new List<IProtocol>();

        /// <summary>
        /// Both data IOs, passed as one list to DataPool.CreateDataPoints. Each data entry names
        /// one of them by the string given to its Init call, "HSGC1" or "HSGC2".
        /// </summary>
        private List<IDataIO> dataIOs { get; set; } = new List<IDataIO>();

        /// <summary>
        /// Init configures and runs the instance assigned here, and the aggregator is built from
        /// its DataPoints.
        /// </summary>
        public DataPool dataPool { get; set; } = new DataPool();

        /// <summary>
        /// All setup runs on the caller's thread except the monitor loop. Any exception from Init,
        /// such as an unparseable port value, propagates out of this constructor.
        /// </summary>
        internal HSGC()
        {
            Init();
        }

        /// <summary>
        /// Runs on the thread-pool task started in Init. It has no exit condition and no
        /// cancellation, so it keeps running for the life of the process.
        /// </summary>
        private void MonitorConnections()
        {
            while (true)
            {
                // Waits first, so the first check comes about one second after the task starts,
                // and each later check one second after the previous one ends.
                Thread.Sleep(1000);

                // Any exception thrown while checking is swallowed and the loop goes on to the
                // next wait, so a failed check never ends the task.
                try
                {
                    // The check runs only when there is more than one connector. With the two
                    // connectors added by Init the count is 2, so both are checked every round.
                    if (Connections != null && Connections.Count > 1)
                    {
                        Connections.ForEach(x =>
                        {
                            // Only connectors reporting not connected produce output, so one line
                            // appears per disconnected connector each round while it stays down.
                            // The interpolated value printed is therefore always False.
                            if (!x.Connected)
                            {
                                System.Console.WriteLine($"连接器状态:{x.Connected}");

                            }
                        });
                    }
                }
                catch (System.Exception)
                {

                }

            }
        }


        /// <summary>
        /// Each call appends to Connections, Protocols and dataIOs, starts another monitor task and
        /// replaces DataPointAggregator. The constructor already makes one call.
        /// </summary>
        internal void Init()
        {
            #region("配置连接器并连接")
            // connector1 and connector2 are both requested from this one factory under the key
            // "TCPConnector", each with its own GetsObject call.
            var ConnectionFactory = FactoryProducer.GetFactory<IConnection>("ConnectionFactory");

            var connector1 = ConnectionFactory.GetsObject("TCPConnector");

            // The host comes from HSGC1_HOST and the port from HSGC1_PORT, with the built-in
            // defaults used only when a variable is unset. A port value that is not an integer
            // makes int.Parse throw FormatException, and one too large for int throws
            // OverflowException. Either stops Init here before anything connects. No port range is
            // checked in this code.
            connector1.Init(null, new ConnectionAddress()
            {
                Hostname = System.Environment.GetEnvironmentVariable("HSGC1_HOST") ?? "192.168.1.181",
                Port = int.Parse(System.Environment.GetEnvironmentVariable("HSGC1_PORT") ?? "502")

            });



            // The second connector is set up the same way from HSGC2_HOST and HSGC2_PORT, with the
            // same parse rules for the port.
            var connector2 = ConnectionFactory.GetsObject("TCPConnector");

            connector2.Init(null, new ConnectionAddress()
            {
                Hostname = System.Environment.GetEnvironmentVariable("HSGC2_HOST") ?? "192.168.1.182",
                Port = int.Parse(System.Environment.GetEnvironmentVariable("HSGC2_PORT") ?? "502")
            });


            // Connect is called for both connectors in turn on this thread, before the protocols
            // below take each connector's Connector object in Create.
            connector1.Connect();
            connector2.Connect();

            // The connectors are added only after Connect and before Task.Run, so the monitor loop
            // sees both of them from its first round.
            Connections.Add(connector1);
            Connections.Add(connector2);

            #endregion

            // The task is neither awaited nor stored, so Init continues at once and nothing here
            // can stop or observe it later. Connections is not changed again after this point in
            // Init.
            Task.Run(MonitorConnections);




            // Protocols come from a second factory, and each device gets its own "ModbusProtocol"
            // object.
            IUniFactory<IProtocol> protocolFactory = FactoryProducer.GetFactory<IProtocol>("ProtocolFactory");

            IProtocol protocol1 = protocolFactory.GetsObject("ModbusProtocol");


            // The same ModbusProtocolUsrCfg instance, with ProtocolType "CreateMaster", is passed
            // to both protocol Init calls below.
            ModbusProtocolUsrCfg modbusProtocolUsrCfg = new ModbusProtocolUsrCfg();
            modbusProtocolUsrCfg.ProtocolType = "CreateMaster";
            // The anonymous settings object carries send and receive queue limits of 250 and
            // DevAddress 10u. protocol2 gets identical values, so the two protocols differ only in
            // the connector they are bound to.
            protocol1.Init(new { MaxSendQueue = 250,
                                  MaxReceiveQueue = 250,
                                  DevAddress = 10u }, modbusProtocolUsrCfg);

            // Binds protocol1 to connector1's Connector. This comes after Init has given it its
            // settings and before protocol1.Pipeline is read for the data IO.
            protocol1.Create(connector1.Connector);

            IProtocol protocol2 = protocolFactory.GetsObject("ModbusProtocol");
            protocol2.Init(new { MaxSendQueue = 250,
                                  MaxReceiveQueue = 250,
                                  DevAddress = 10u }, modbusProtocolUsrCfg);
            // Binding protocol2 to connector2 keeps index 1 in Protocols matched with index 1 in
            // Connections.
            protocol2.Create(connector2.Connector);

            Protocols.Add(protocol1);
            Protocols.Add(protocol2);



            // Data IOs come from a third factory, one "ModbusDataIO" per protocol.
            IUniFactory<IDataIO> dataIOFactory = FactoryProducer.GetFactory<IDataIO>("DataIOFactory");

            IDataIO dataIO1 = dataIOFactory.GetsObject("ModbusDataIO");

            // "HSGC1" is the name given to this data IO. Every data entry below with DataIOName
            // "HSGC1" refers to it by this exact string.
            dataIO1.Init(null, "HSGC1");

            // Reads protocol1.Pipeline only after protocol1.Create has run, linking dataIO1 to
            // connector1's chain. dataIO2 is linked the same way to protocol2 below.
            dataIO1.LoadingPipeline(protocol1.Pipeline);

            IDataIO dataIO2 = dataIOFactory.GetsObject("ModbusDataIO");

            dataIO2.Init(null, "HSGC2");
            dataIO2.LoadingPipeline(protocol2.Pipeline);

            // The list reaches CreateDataPoints in the order HSGC1 then HSGC2.
            dataIOs.Add(dataIO1);
            dataIOs.Add(dataIO2);

            #region ("数据写入池")

            // Each DataEntry gives a point name, the data IO it belongs to, an Interval, and a
            // Read call as a method name plus argument array. Writable points also get a Write
            // call, and read-only entries leave Write unset.
            List<DataEntry> dataEntries = new List<DataEntry>();

                // Coil entries read with ReadCoils and the arguments byte 1, the coil address and
                // a count of 1. When writable, they write with WriteSingleCoil and the arguments
                // byte 1, the same address and true, so read and write address the same coil, here
                // 29169.
                dataEntries.Add(new DataEntry
                {
                    Name = $"启动运行",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)29169, (ushort)1 }
                    },
                    Write = new MethodParameters
                    {
                        MethodName = "WriteSingleCoil",
                        Parameters = new object[] { (byte)1, (ushort)29169, true }
                    },
                    
                });
                // "复位" uses the same read/write coil pair pattern at 29314.
                dataEntries.Add(new DataEntry
                {
                    Name = $"复位",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)29314, (ushort)1 }
                    },
                    Write = new MethodParameters
                    {
                        MethodName = "WriteSingleCoil",
                        Parameters = new object[] { (byte)1, (ushort)29314, true }
                    }
                    
                });
                // "卸瓶" at 29542 and "卸瓶确认" below at 29543 are adjacent coils, but each is its own
                // point with its own read and write.
                dataEntries.Add(new DataEntry
                {
                    Name = $"卸瓶",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)29542, (ushort)1 }
                    },
                    Write = new MethodParameters
                    {
                        MethodName = "WriteSingleCoil",
                        Parameters = new object[] { (byte)1, (ushort)29542, true }
                    },
                });



                dataEntries.Add(new DataEntry
                {
                    Name = $"卸瓶确认",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)29543, (ushort)1 }
                    },
                    Write = new MethodParameters
                    {
                        MethodName = "WriteSingleCoil",
                        Parameters = new object[] { (byte)1, (ushort)29543, true }
                    },
                    
                });
                // With no Write set, this entry defines only a read of coil 10009.
                dataEntries.Add(new DataEntry
                {
                    Name = $"炉内有瓶",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)10009, (ushort)1 }
                    },
                });
                // "正在卸瓶" at coil 29184 is also read-only.
                dataEntries.Add(new DataEntry
                {
                    Name = $"正在卸瓶",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)29184, (ushort)1 }
                    },
                });
                // "振荡选择" at coil 10000 is writable, unlike "炉内有瓶" at 10009.
                dataEntries.Add(new DataEntry
                {
                    Name = $"振荡选择",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadCoils",
                        Parameters = new object[] { (byte)1, (ushort)10000, (ushort)1 }
                    },
                    Write = new MethodParameters
                    {
                        MethodName = "WriteSingleCoil",
                        Parameters = new object[] { (byte)1, (ushort)10000, true }
                    },
                });






                // Register entries read with ReadHoldingRegisters and the arguments byte 1, the
                // start address and a count. Here the count of 1 reads only register 544.
                dataEntries.Add(new DataEntry
                {
                    Name = $"当前压力",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadHoldingRegisters",
                        Parameters = new object[] { (byte)1, (ushort)544, (ushort)1 }
                    },
                });

                // "当前样品位" reads the single register 3061 and has no write.
                dataEntries.Add(new DataEntry
                {
                    Name = $"当前样品位",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadHoldingRegisters",
                        Parameters = new object[] { (byte)1, (ushort)3061, (ushort)1 }
                    },
                });

            // Adds 15 read-only points at consecutive registers 924 + i, named with position i +
            // 1. For i = 0 this gives "炉位1平衡时间显示" at 924, and for i = 14 it gives "炉位15平衡时间显示" at
            // 938.
            for (int i = 0; i < 15; i++)
            {
                // 924 + i is an int, so it is cast to ushort to give the same argument types as
                // the fixed-address entries.
                dataEntries.Add(new DataEntry
                {
                    Name = $"炉位{i + 1}平衡时间显示",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadHoldingRegisters",
                        Parameters = new object[] { (byte)1, (ushort)(924 + i), (ushort)1 }
                    },

                });
            }
            // Same pattern from 3120: "炉位1内瓶号" at 3120 through "炉位15内瓶号" at 3134. Together the two
            // loops add 30 entries.
            for (int i = 0; i < 15; i++)
            {
                dataEntries.Add(new DataEntry
                {
                    Name = $"炉位{i + 1}内瓶号",
                    DataIOName = "HSGC1",
                    DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                    Interval = 10,
                    Read = new MethodParameters
                    {
                        MethodName = "ReadHoldingRegisters",
                        Parameters = new object[] { (byte)1, (ushort)(3120 + i), (ushort)1 }
                    },

                });
            }



            // Register writes use WriteSingleRegister with byte 1, the same address as the read,
            // and the ushort 1 shown here. Every writable register entry in this list carries that
            // same ushort 1.
            dataEntries.Add(new DataEntry
            {
                Name = $"选择样品结束位",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1440, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1440, (ushort)1 }
                }
            });
            // The start position is at 1441, one above the end position at 1440. The module entry
            // "顶空瓶号" refers to both by name.
            dataEntries.Add(new DataEntry
            {
                Name = $"选择样品起始位",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1441, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1441, (ushort)1 }
                }
            });


            // "起始位显示" at 2916 and "结束位显示" at 2917 are read-only points, separate from the writable
            // 1441 and 1440.
            dataEntries.Add(new DataEntry
            {
                Name = $"起始位显示",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2916, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"结束位显示",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2917, (ushort)1 }
                },
            });

            // "选样品确认" is a writable coil at 29232, using the same coil read/write pair as the
            // entries above.
            dataEntries.Add(new DataEntry
            {
                Name = $"选样品确认",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadCoils",
                    Parameters = new object[] { (byte)1, (ushort)29232, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleCoil",
                    Parameters = new object[] { (byte)1, (ushort)29232, true }
                }
            });

            // "手动放瓶" is a writable coil at 29258.
            dataEntries.Add(new DataEntry
            {
                Name = $"手动放瓶",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadCoils",
                    Parameters = new object[] { (byte)1, (ushort)29258, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleCoil",
                    Parameters = new object[] { (byte)1, (ushort)29258, true }
                },

            });


            // "平衡时间设置" is the writable register 1442 on HSGC1, and the module entry "平衡时间" below
            // points at it.
            dataEntries.Add(new DataEntry
            {
                Name = $"平衡时间设置",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1442, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1442, (ushort)1 }
                },

            });
            // "压力阈值设置" uses register 1541 on HSGC1. "加压时间设置" below also uses 1541, but on HSGC2,
            // which is a different data IO bound to a different connector.
            dataEntries.Add(new DataEntry
            {
                Name = $"压力阈值设置",
                DataIOName = "HSGC1",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1541, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1541, (ushort)1 }
                },

            });

            // Every entry from here on names HSGC2, so it belongs to the second data IO, whose
            // protocol is bound to connector2.
            dataEntries.Add(new DataEntry
            {
                Name = $"升温",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadCoils",
                    Parameters = new object[] { (byte)1, (ushort)29312, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleCoil",
                    Parameters = new object[] { (byte)1, (ushort)29312, true }
                },
            });
            // "温度就绪" is a read-only coil at 25096.
            dataEntries.Add(new DataEntry
            {
                Name = $"温度就绪",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadCoils",
                    Parameters = new object[] { (byte)1, (ushort)25096, (ushort)1 }
                },
            });
            // "检漏选择" is a writable coil at 9984.
            dataEntries.Add(new DataEntry
            {
                Name = $"检漏选择",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadCoils",
                    Parameters = new object[] { (byte)1, (ushort)9984, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleCoil",
                    Parameters = new object[] { (byte)1, (ushort)9984, true }
                },
            });
            // The interval and back-flush displays are read-only single registers at 913 and 917.
            dataEntries.Add(new DataEntry
            {
                Name = $"分析间隔显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)913, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"反吹时间显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)917, (ushort)1 }
                },
            });
            // "加压时间显示", "取样时间显示", "定量环平衡时间显示" and "进样时间显示" sit three registers apart, at 2728,
            // 2731, 2734 and 2737.
            dataEntries.Add(new DataEntry
            {
                Name = $"加压时间显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2728, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"取样时间显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2731, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"定量环平衡时间显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2734, (ushort)1 }
                },
            });
            // Interval is 0.06 here, while every other entry in this list uses 10.
            dataEntries.Add(new DataEntry
            {
                Name = $"进样时间显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 0.06,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2737, (ushort)1 }
                },
            });
            // "当前进样次数显示" reads register 2752 and has no write.
            dataEntries.Add(new DataEntry
            {
                Name = $"当前进样次数显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2752, (ushort)1 }
                },
            });
            // A count of 2 reads two registers starting at 2530, so 2530 and 2531. The next two
            // temperature displays start at 2532 and 2534, so the three reads cover 2530 to 2535
            // with no overlap.
            dataEntries.Add(new DataEntry
            {
                Name = $"进样阀温度显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2530, (ushort)2 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"加热炉温度显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2532, (ushort)2 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"传输线温度显示",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)2534, (ushort)2 }
                },
            });
            // "单瓶多次" is the writable register 1513, right after "分析间隔设置" at 1512.
            dataEntries.Add(new DataEntry
            {
                Name = $"单瓶多次",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1513, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1513, (ushort)1 }
                },
            });
            // Each HSGC2 setting is one writable register: 1538, 1544, 1545, 1541, 1548, 1546,
            // 1543, 1551 and 1512. Each of these nine names appears as a DataPointName in the
            // module entries below.
            dataEntries.Add(new DataEntry
            {
                Name = $"进样阀温度设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1538, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1538, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"加热炉温度设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1544, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1544, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"传输线温度设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1545, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1545, (ushort)1 }
                },
            });
            // Register 1541 here is read and written through dataIO2, not dataIO1 as with
            // "压力阈值设置".
            dataEntries.Add(new DataEntry
            {
                Name = $"加压时间设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1541, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1541, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"取样时间设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1548, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1548, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"定量环平衡时间设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1546, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1546, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"进样时间设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1543, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1543, (ushort)1 }
                },
            });
            dataEntries.Add(new DataEntry
            {
                Name = $"反吹时间设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1551, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1551, (ushort)1 }
                },
            });
            // "分析间隔设置" at 1512 is the last entry, so the list holds every point before it goes to
            // the pool.
            dataEntries.Add(new DataEntry
            {
                Name = $"分析间隔设置",
                DataIOName = "HSGC2",
                DataOperationType = UniDataIntegrationHub.Shared.DataIO.DataOperationType.HoldingRegister,
                Interval = 10,
                Read = new MethodParameters
                {
                    MethodName = "ReadHoldingRegisters",
                    Parameters = new object[] { (byte)1, (ushort)1512, (ushort)1 }
                },
                Write = new MethodParameters
                {
                    MethodName = "WriteSingleRegister",
                    Parameters = new object[] { (byte)1, (ushort)1512, (ushort)1 }
                },
            });

            // Both data IOs are already in dataIOs at this point, and all entries, including the
            // 30 from the loops, go to the pool in one call.
            dataPool.CreateDataPoints(dataEntries, dataIOs);

            // Run is called only after every entry has been given to the pool, and before the
            // aggregator is built from dataPool.DataPoints.
            dataPool.Run();


            #endregion



            // Module entries group named points. Each ModuleDataPointEntry names a data point
            // through DataPointName, which repeats a Name from the data entries above.
            List<ModuleDataEntry> moduleEntries = new List<ModuleDataEntry>();


            // "顶空启动运行" refers to "启动运行", coil 29169 on HSGC1, with Type "bool", Defvalue true and
            // IsExplicitParameter false.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "顶空启动运行",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.InjectPortPosition,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                         Name="启动运行",
                         DataPointName="启动运行",
                         Type = "bool",
                         Defvalue = true,
                         IsExplicitParameter=false

                    },
                },

            });


            // "顶空进样信号" refers to "进样时间显示", register 2737 on HSGC2, which is the entry whose
            // Interval is 0.06.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "顶空进样信号",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.InjectPortPosition,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                         Name="进样时间显示",
                         DataPointName="进样时间显示",
                         Type = "bool",
                         Defvalue = true,
                         IsExplicitParameter=false
                    },
                },

            });


            // "顶空瓶号" holds three ushort points, each with Defvalue 1 and a range from MinValue 1
            // to MaxValue 40. The second and third refer to registers 1441 and 1440 on HSGC1. Only
            // the first leaves IsExplicitParameter at its default.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "顶空瓶号",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.Bottle,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                         Name="顶空瓶号",
                         DataPointName="",
                         Type = "ushort",
                         Defvalue = 1,
                         MaxValue=40,
                         MinValue=1,            
                    },
                    new ModuleDataPointEntry
                    {
                         Name="选择样品起始位",
                         DataPointName="选择样品起始位",
                         Type = "ushort",
                         Defvalue = 1,
                         MaxValue=40,
                         MinValue=1,
                         IsExplicitParameter=false
                    },
                    new ModuleDataPointEntry
                    {
                         Name="选择样品结束位",
                         DataPointName="选择样品结束位",
                         Type = "ushort",
                         Defvalue = 1,
                         MaxValue=40,
                         MinValue=1,
                         IsExplicitParameter=false
                    },

                },

            });




            // Each heated-zone module maps one ushort setting with a default and a unit. "加热炉温度设置"
            // defaults to 65 °C, "传输线温度设置" to 80 and "进样阀温度设置" to 105.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "加热炉",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="加热炉温度",
                        DataPointName="加热炉温度设置",
                        Type = "ushort",
                        Defvalue = 65,
                        Unit="°C"
                    },
                },

            });
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "传输线",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="传输线温度",
                        DataPointName="传输线温度设置",
                        Type = "ushort",
                        Defvalue = 80,
                        Unit="°C"
                    },
                },

            });


            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "顶空进样阀",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="进样阀温度",
                        DataPointName="进样阀温度设置",
                        Type = "ushort",
                        Defvalue = 105,
                        Unit="°C"
                    },
                },

            });


            // "平衡时间" is the only module in this group that points at an HSGC1 register, 1442. The
            // other time and temperature settings point at HSGC2.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "平衡时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="平衡时间",
                        DataPointName="平衡时间设置",
                        Type = "ushort",
                        Defvalue = 1,
                        Unit="秒"
                    },
                },

            });


            // The time defaults are given in "秒": 30 for "加压时间", 12 for "取样时间", 0 for "定量环平衡时间"
            // and 30 for "进样时间".
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "加压时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="加压时间",
                        DataPointName="加压时间设置",
                        Type = "ushort",
                        Defvalue = 30,
                        Unit="秒"
                    },
                },

            });
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "取样时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="取样时间",
                        DataPointName="取样时间设置",
                        Type = "ushort",
                        Defvalue = 12,
                        Unit="秒"
                    },
                },

            });
            // Defvalue 0 here is the only zero default among all the module points.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "定量环平衡时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="定量环平衡时间",
                        DataPointName="定量环平衡时间设置",
                        Type = "ushort",
                        Defvalue = 0,
                        Unit="秒"
                    },
                },

            });


            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "进样时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="进样时间",
                        DataPointName="进样时间设置",
                        Type = "ushort",
                        Defvalue = 30,
                        Unit="秒"
                    },
                },

            });




            // "反吹时间" and "分析间隔" use Unit "分" rather than "秒", with defaults of 1 and 4.
            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "反吹时间",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="反吹时间",
                        DataPointName="反吹时间设置",
                        Type = "ushort",
                        Defvalue = 1,
                        Unit="分"
                    },
                },

            });

            moduleEntries.Add(new ModuleDataEntry
            {
                Name = "分析间隔",
                DataPositionType = UniDataIntegrationHub.Shared.DataIO.DataPositionType.HeatedFurnace,
                ModuleDataPointEntries = new List<ModuleDataPointEntry>
                {
                    new ModuleDataPointEntry
                    {
                        Name="分析间隔",
                        DataPointName="分析间隔设置",
                        Type = "ushort",
                        Defvalue = 4,
                        Unit="分"
                    },
                },

            });



            // The aggregator is created only after dataPool.Run, so it is built over a pool that
            // is already running. If Init runs again, a new aggregator replaces the earlier one.
            DataPointAggregator = new DataPointAggregator();


            // The module entries reach the data points only through dataPool.DataPoints, which is
            // passed here together with the module list.
            DataPointAggregator.CreateModuleDataPoints(dataPool.DataPoints, moduleEntries);


        }


    }
}
