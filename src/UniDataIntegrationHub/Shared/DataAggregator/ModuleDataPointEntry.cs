namespace UniDataIntegrationHub.Shared.DataAggregator
{
    public class ModuleDataPointEntry
    {
        public string Name { get; set; }

        /// <summary>The data pool's point the parameter is bound to; empty for none.</summary>
        public string DataPointName { get; set; }

        /// <summary>"bool" or "ushort".</summary>
        public string Type { get; set; }

        public object Defvalue { get; set; }

        public double? MinValue { get; set; }

        public double? MaxValue { get; set; }

        public string Unit { get; set; }

        public bool IsExplicitParameter { get; set; }
    }
}
