/*
 * Configures one module: its name, its position kind and its parameter entries.
 */
using System.Collections.Generic;
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.Shared.DataAggregator
{
    public class ModuleDataEntry
    {
        public string Name { get; set; }

        public DataPositionType DataPositionType { get; set; }

        public List<ModuleDataPointEntry> ModuleDataPointEntries { get; set; }
    }
}
