using System;

namespace BrabeZa.Common
{
    /// <summary>
    /// Creates new objects, so that callers can be given fakes in tests.
    /// </summary>
    public interface IFactory<T>
    {
        T Create();
    }

    public interface ICustomObjectFactory<T>
    {
        T Create(Func<T> constructor);
    }
}
