/*
 * Creates a Modbus master over a connector and wraps it in a Pipeline. Init must run before
 * Create, since Create reads the factory method name and the queue bound that Init stores.
 */
using Modbus;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.Protocol;

namespace UniDataIntegrationHub.Protocol
{
    public class ModbusProtocol : IProtocol
    {
        public int MaxSendQueue { get; set; }

        public ModbusProtocolUsrCfg UsrCfg { get; set; }

        public Pipeline Pipeline { get; set; }

        public void Init(object cfg, object usrCfg)
        {
            // cfg may be any object with an int MaxSendQueue property, which is read by
            // reflection.
            MaxSendQueue = (int)cfg.GetType().GetProperty(nameof(MaxSendQueue)).GetValue(cfg);
            UsrCfg = (ModbusProtocolUsrCfg)usrCfg;
        }

        public void Create(object connector)
        {
            ModbusFactory factory = new ModbusFactory();
            object master = typeof(ModbusFactory).GetMethod(UsrCfg.ProtocolType).Invoke(factory, new[] { connector });
            Pipeline = new Pipeline(master, MaxSendQueue);
        }
    }
}
