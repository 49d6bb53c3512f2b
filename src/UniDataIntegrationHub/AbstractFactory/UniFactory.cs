/*
 * Builds objects by name from a table of creator functions, running the registered function again
 * on each call.
 */
using System;
using System.Collections.Generic;
using UniDataIntegrationHub.Interfaces;

namespace UniDataIntegrationHub.AbstractFactory
{
    public class UniFactory<T> : IUniFactory<T>
    {
        public Dictionary<string, Func<T>> Products { get; set; } = new Dictionary<string, Func<T>>();

        public T GetsObject(string name)
        {
            // An unknown name throws instead of returning default.
            if (!Products.TryGetValue(name, out Func<T> create))
            {
                throw new ArgumentException($"No object named {name}");
            }
            return create();
        }
    }
}
