/*
 * Pairs each data entry with the data IO of the name it gives, then starts a polling loop for
 * every point that has a read method. CreateDataPoints must run before Run; points without a read
 * serve only writes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;

namespace UniDataIntegrationHub.DataAcquisitionPool
{
    public class DataPool
    {
        public List<DataPoint> DataPoints { get; set; } = new List<DataPoint>();

        public void CreateDataPoints(List<DataEntry> entries, List<IDataIO> dataIOs)
        {
            foreach (DataEntry entry in entries)
            {
                // With no matching name, DataIO stays null.
                DataPoints.Add(new DataPoint { Entry = entry, DataIO = dataIOs.Find(x => x.Name == entry.DataIOName) });
            }
        }

        /// <summary>Polls each readable point on a background task.</summary>
        public void Run()
        {
            foreach (DataPoint point in DataPoints.FindAll(x => x.Entry.Read != null))
            {
                // The tasks are not kept; each loop runs until the process ends.
                Task.Run(point.Poll);
            }
        }
    }
}
