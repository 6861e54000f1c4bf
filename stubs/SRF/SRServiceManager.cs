// Stands in for SRF's service manager: one shared instance of each service type, made on first request.
using System;
using System.Collections.Generic;

namespace SRF.Service
{
    public static class SRServiceManager
    {
        static readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            if (!_services.TryGetValue(typeof(T), out var service)) _services[typeof(T)] = service = Activator.CreateInstance(typeof(T), true);
            return (T)service;
        }
    }
}
