/*
 * Describes one data point: which data IO it uses, the poll interval, and its read and write
 * calls. A null Read means the point is never polled.
 */
using UniDataIntegrationHub.Shared.DataService;

namespace UniDataIntegrationHub.Shared.DataIO
{
    public class DataEntry
    {
        public string Name { get; set; }

        public string DataIOName { get; set; }

        public DataOperationType DataOperationType { get; set; }

        /// <summary>Seconds between two reads.</summary>
        public double Interval { get; set; }

        public MethodParameters Read { get; set; }

        public MethodParameters Write { get; set; }
    }
}
