/*
 * Builds one module data point per module entry and binds each of its parameters to the pool's
 * data point of the same name, so parameter values follow polled reads.
 */
using System.Collections.Generic;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.Shared.DataAggregator;

namespace UniDataIntegrationHub.DataAggregator
{
    public class DataPointAggregator
    {
        public List<ModuleDataPoint> ModuleDataPoints { get; set; } = new List<ModuleDataPoint>();

        public void CreateModuleDataPoints(List<DataPoint> dataPoints, List<ModuleDataEntry> moduleEntries)
        {
            foreach (ModuleDataEntry entry in moduleEntries)
            {
                ModuleDataPoint module = new ModuleDataPoint { Entry = entry };
                foreach (ModuleDataPointEntry parameter in entry.ModuleDataPointEntries)
                {
                    // Find gives null for an unmatched or empty DataPointName, so the parameter
                    // keeps its own value, starting from Defvalue.
                    module.Parameters.Add(new ModuleDataPointParameter(parameter, dataPoints.Find(x => x.Entry.Name == parameter.DataPointName)));
                }
                ModuleDataPoints.Add(module);
            }
        }
    }
}
