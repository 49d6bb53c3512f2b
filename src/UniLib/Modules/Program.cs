/*
 * Runs the HSGC module from the console: it builds one HSGC, then reads standard input line by
 * line until the input closes. Each line becomes a write to a data point or a module parameter,
 * and an empty line prints every point's and parameter's current value instead. A line that fails
 * to parse, names nothing known or fails to write is reported on standard output, and the loop
 * goes on.
 */
using System;
using System.Collections.Generic;
using UniDataIntegrationHub.DataAcquisitionPool;
using UniDataIntegrationHub.DataAggregator;

namespace UniLib.Modules
{
    /// <summary>The host: starts HSGC, then takes typed commands from standard input until it ends.</summary>
    internal static class Program
    {
        internal static void Main()
        {
            HSGC hsgc = new HSGC();
            string line;
            // ReadLine gives null once the input stream is closed, which ends the loop and returns
            // from Main.
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Execute(hsgc, line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"refused '{line}': {ex.Message}");
                }
            }
        }

        private static void Execute(HSGC hsgc, string line)
        {
            if (line.Length == 0)
            {
                foreach (DataPoint point in hsgc.dataPool.DataPoints)
                {
                    // A point read over several registers holds a ushort[], so it is joined to
                    // print as "180, 3"; single values print as they are, and a point never read
                    // prints empty.
                    Console.WriteLine($"{point.Entry.Name} = {(point.Value is ushort[] registers ? string.Join(", ", registers) : point.Value)}");
                }
                foreach (ModuleDataPoint module in hsgc.DataPointAggregator.ModuleDataPoints)
                {
                    module.Parameters.ForEach(x => Console.WriteLine($"{module.Entry.Name}.{x.Entry.Name} = {x.Value} {x.Entry.Unit}"));
                }
                return;
            }

            // The count of 2 keeps any later '=' in the value, so "a=b=c" gives the name "a" and
            // the value "b=c".
            string[] command = line.Split('=', 2);
            if (command.Length != 2)
            {
                throw new FormatException("type NAME=VALUE, MODULE.PARAMETER=VALUE or an empty line");
            }
            // Only a name with exactly one dot is taken as MODULE.PARAMETER; a name with no dot or
            // with several dots is looked up as a data point.
            string[] names = command[0].Split('.');
            if (names.Length == 2)
            {
                ModuleDataPointParameter parameter = hsgc.DataPointAggregator.ModuleDataPoints.Find(x => x.Entry.Name == names[0])?.Parameters.Find(x => x.Entry.Name == names[1])
                    ?? throw new KeyNotFoundException($"no module parameter {command[0]}");
                // The text is converted to the runtime type of the parameter's current Value,
                // which its constructor already made bool or ushort, so SetAsync's type check
                // passes; "90" becomes (ushort)90. Blocking with GetResult rethrows a failed write
                // unwrapped, so Main reports it.
                parameter.SetAsync(Convert.ChangeType(command[1], parameter.Value.GetType())).GetAwaiter().GetResult();
            }
            else
            {
                DataPoint point = hsgc.dataPool.DataPoints.Find(x => x.Entry.Name == command[0])
                    ?? throw new KeyNotFoundException($"no data point {command[0]}");
                // The raw text goes to WriteAsync, which converts it to the type of the Write
                // method's last parameter; a point without a Write method throws here and the line
                // is refused.
                point.WriteAsync(command[1]).GetAwaiter().GetResult();
            }
        }
    }
}
