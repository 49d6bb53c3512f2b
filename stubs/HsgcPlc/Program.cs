// Stand-in for the two HSGC controllers: serves Modbus TCP on each endpoint given, for example 127.0.0.1:1502 127.0.0.1:1503.
using System;
using System.Net;
using System.Threading;

namespace HsgcPlc
{
    internal static class Program
    {
        public static void Main(string[] args)
        {
            foreach (string endpoint in args)
            {
                new PlcServer().Start(IPEndPoint.Parse(endpoint));
                Console.WriteLine($"HSGC controller stand-in on {endpoint}");
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
