using System;
using System.Collections.Generic;

namespace BELSAZO.MAF.AddInSystem.Services
{
    /// <summary>
    /// Holds the program's services by type. They must be added before any command class is
    /// touched, because commands fetch them in static initialisers.
    /// </summary>
    public class ServiceManager : IServiceProvider
    {
        private static ServiceManager services = new ServiceManager();
        private Dictionary<Type, object> serviceTable = new Dictionary<Type, object>();

        public static ServiceManager Services
        {
            get { return services; }
        }

        public void AddService(Type serviceType, object service)
        {
            serviceTable[serviceType] = service;
        }

        public object GetService(Type serviceType)
        {
            object service;
            serviceTable.TryGetValue(serviceType, out service);
            return service;
        }
    }
}
