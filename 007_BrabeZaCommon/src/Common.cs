using System;
using BrabeZa.Common;

namespace BrabeZa.Common
{
    /// <summary>
    /// The delegate runs on every call, so each call yields whatever it builds; a null delegate
    /// throws.
    /// </summary>
    public class CustomObjectFactory<T> : ICustomObjectFactory<T>
    {
        public T Create(Func<T> constructor)
        {
            return constructor();
        }
    }

    public class Factory<T> : IFactory<T> where T : new()
    {
        public T Create()
        {
            return new T();
        }
    }

    public class TestSettings
    {
        public bool Crash { get; set; }
    }
}
