using System;
using System.Threading.Tasks;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.Shared.DataAggregator;

namespace UniDataIntegrationHub.DataAggregator
{
    /// <summary>A module parameter: its bound data point's latest value in its Type, else its own value (Defvalue at first).</summary>
    public class ModuleDataPointParameter
    {
        public ModuleDataPointParameter(ModuleDataPointEntry entry, DataPoint dataPoint)
        {
            Entry = entry;
            DataPoint = dataPoint;
            Value = ToType(entry.Defvalue);
            if (dataPoint != null)
            {
                dataPoint.ValueRead += value => Value = ToType(value);
                if (dataPoint.Value != null)
                {
                    Value = ToType(dataPoint.Value);
                }
            }
        }

        public ModuleDataPointEntry Entry { get; set; }

        public DataPoint DataPoint { get; set; }

        public object Value { get; set; }

        /// <summary>Refuses a value not of its Type or outside MinValue..MaxValue; else writes it through the bound point and keeps it.</summary>
        public async Task SetAsync(object value)
        {
            if (value == null || value.GetType() != ParameterType)
            {
                throw new ArgumentException($"{Entry.Name} takes a {Entry.Type}");
            }
            double number = Convert.ToDouble(value);
            if (number < Entry.MinValue || number > Entry.MaxValue)
            {
                throw new ArgumentException($"{Entry.Name} lies within {Entry.MinValue}..{Entry.MaxValue}");
            }
            if (DataPoint != null)
            {
                await DataPoint.WriteAsync(value);
            }
            Value = value;
        }

        private Type ParameterType => Entry.Type == "bool" ? typeof(bool) : Entry.Type == "ushort" ? typeof(ushort) : throw new NotSupportedException(Entry.Type);

        private object ToType(object value)
        {
            return Convert.ChangeType(value, ParameterType);
        }
    }
}
