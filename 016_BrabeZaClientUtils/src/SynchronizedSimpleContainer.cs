/*
 * Registers a handler that builds one instance per service and key on the first request, under a
 * lock, then returns that same instance every time.
 */
using System;
namespace BrabeZa.Client.Utils
{
    using Caliburn.Micro;
    public class SynchronizedSimpleContainer : SimpleContainer
    {
        public void RegisterSyncSingleton(Type service, string key, Type implementation)
        {
            object singleton = null;
            object singletonLock = new object();
            this.RegisterHandler(service, key, container =>
            {
                // The outer check skips locking once built; the inner check stops a thread that
                // waited on the lock from building again.
                if (singleton == null)
                {
                    lock (singletonLock)
                    {
                        if (singleton == null)
                        {
                            singleton = ((SynchronizedSimpleContainer) container).BuildInstance(implementation);
                        }
                    }
                }
                return singleton;
            });
        }
    }
}
