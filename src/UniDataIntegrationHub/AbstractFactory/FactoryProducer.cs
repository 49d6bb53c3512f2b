/*
 * Hands out one generic factory per component kind by name. GetFactory returns the factory typed
 * for its product interface, and that factory then builds a connector, protocol or data IO by
 * product name.
 */
using System;
using System.Collections.Generic;
using UniDataIntegrationHub.DataConnector;
using UniDataIntegrationHub.DataIO;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Protocol;

namespace UniDataIntegrationHub.AbstractFactory
{
    public static class FactoryProducer
    {
        private static readonly Dictionary<string, object> Factories = new Dictionary<string, object>
        {
            ["ConnectionFactory"] = new UniFactory<IConnection> { Products = { ["TCPConnector"] = () => new TCPConnector() } },
            ["ProtocolFactory"] = new UniFactory<IProtocol> { Products = { ["ModbusProtocol"] = () => new ModbusProtocol() } },
            ["DataIOFactory"] = new UniFactory<IDataIO> { Products = { ["ModbusDataIO"] = () => new ModbusDataIO() } },
        };

        public static IUniFactory<T> GetFactory<T>(string name)
        {
            // A known name requested under the wrong type, such as ProtocolFactory as IConnection,
            // throws just like an unknown name.
            if (!Factories.TryGetValue(name, out object factory) || !(factory is IUniFactory<T> typed))
            {
                throw new ArgumentException($"No factory of {typeof(T).Name} named {name}");
            }
            return typed;
        }
    }
}
