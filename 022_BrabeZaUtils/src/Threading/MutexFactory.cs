/*
 * Creates a system mutex, named when a name is given, and returns it wrapped as IMutex. createdNew
 * reports whether that name did not exist yet.
 */
using System.Threading;

namespace BrabeZa.Utils.Threading
{
    public class MutexFactory : IMutexFactory
    {
        public IMutex Create(bool initiallyOwned, string name, out bool createdNew)
        {
            return new MutexWrapper(new Mutex(initiallyOwned, name, out createdNew));
        }
    }
}
