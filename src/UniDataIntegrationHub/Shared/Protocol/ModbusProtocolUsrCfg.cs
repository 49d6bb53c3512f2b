namespace UniDataIntegrationHub.Shared.Protocol
{
    public class ModbusProtocolUsrCfg
    {
        /// <summary>The Modbus library's factory method that makes the master, such as "CreateMaster".</summary>
        public string ProtocolType { get; set; }
    }
}
