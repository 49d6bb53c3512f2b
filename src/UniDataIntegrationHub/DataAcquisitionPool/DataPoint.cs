using System;
using System.Threading.Tasks;
using UniDataIntegrationHub.Interfaces;
using UniDataIntegrationHub.Shared.DataIO;
using UniDataIntegrationHub.Shared.DataService;

namespace UniDataIntegrationHub.DataAcquisitionPool
{
    public class DataPoint
    {
        public DataEntry Entry { get; set; }

        public IDataIO DataIO { get; set; }

        /// <summary>What the last successful read returned: one coil or register alone, more as the array; null before.</summary>
        public object Value { get; set; }

        public event Action<object> ValueRead;

        internal async Task Poll()
        {
            while (true)
            {
                try
                {
                    object result = await DataIO.ExecuteAsync(Entry.Read);
                    Value = result is Array array && array.Length == 1 ? array.GetValue(0) : result;
                    ValueRead?.Invoke(Value);
                }
                catch (Exception)
                {
                    // A failed read keeps the last value; polling goes on.
                }
                await Task.Delay(TimeSpan.FromSeconds(Entry.Interval));
            }
        }

        /// <summary>Sends the Write method with its last parameter replaced by the value, in that parameter's type.</summary>
        public Task WriteAsync(object value)
        {
            if (Entry.Write == null)
            {
                throw new InvalidOperationException($"{Entry.Name} cannot be written");
            }
            object[] parameters = (object[])Entry.Write.Parameters.Clone();
            parameters[^1] = Convert.ChangeType(value, parameters[^1].GetType());
            return DataIO.ExecuteAsync(new MethodParameters { MethodName = Entry.Write.MethodName, Parameters = parameters });
        }
    }
}
