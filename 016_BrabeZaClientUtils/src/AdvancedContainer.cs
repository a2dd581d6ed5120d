using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
namespace BrabeZa.Client.Utils
{
    using Caliburn.Micro;
    /// <summary>
    /// The client's IoC container: thread-safe singletons and handlers over SynchronizedSimpleContainer.
    /// A constructor parameter marked [Import("key")] is resolved under that key, so keyed registrations
    /// ("PreferencesSideStorage", "ClassesStorage", ...) reach the classes that ask for them.
    /// </summary>
    public class AdvancedContainer : SynchronizedSimpleContainer
    {
        public AdvancedContainer SyncSingleton<TImplementation>()
        {
            RegisterSyncSingleton(typeof(TImplementation), null, typeof(TImplementation));
            return this;
        }

        public AdvancedContainer SyncSingleton<TService, TImplementation>(string key = null)
            where TImplementation : TService
        {
            RegisterSyncSingleton(typeof(TService), key, typeof(TImplementation));
            return this;
        }

        public AdvancedContainer SyncSingletonHandler<TService>(Func<SimpleContainer, TService> handler)
        {
            object singleton = null;
            object singletonLock = new object();
            RegisterHandler(typeof(TService), null, container =>
            {
                if (singleton == null)
                {
                    lock (singletonLock)
                    {
                        if (singleton == null)
                        {
                            singleton = handler(container);
                        }
                    }
                }
                return singleton;
            });
            return this;
        }

        public AdvancedContainer Handler<TService>(Func<SimpleContainer, TService> handler)
        {
            RegisterHandler(typeof(TService), null, container => handler(container));
            return this;
        }

        protected override object ActivateInstance(Type type, object[] args)
        {
            // SimpleContainer resolves every constructor parameter without a key, from the public
            // constructor with the most parameters; re-resolve the ones that name a contract.
            var constructor = type.GetTypeInfo().DeclaredConstructors
                .Where(c => c.IsPublic && !c.IsStatic)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault();
            if (constructor != null && args != null)
            {
                var parameters = constructor.GetParameters();
                for (var i = 0; i < parameters.Length && i < args.Length; i++)
                {
                    var import = parameters[i].GetCustomAttribute<ImportAttribute>();
                    if (!string.IsNullOrEmpty(import?.ContractName))
                    {
                        args[i] = GetInstance(parameters[i].ParameterType, import.ContractName);
                    }
                }
            }
            return base.ActivateInstance(type, args);
        }
    }
}
