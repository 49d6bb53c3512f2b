/*
 * Groups a module's configuration entry with the live parameters the aggregator built from its
 * point entries.
 */
using System.Collections.Generic;
using UniDataIntegrationHub.Shared.DataAggregator;

namespace UniDataIntegrationHub.DataAggregator
{
    public class ModuleDataPoint
    {
        public ModuleDataEntry Entry { get; set; }

        public List<ModuleDataPointParameter> Parameters { get; set; } = new List<ModuleDataPointParameter>();
    }
}
