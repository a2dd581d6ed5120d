using System;

namespace BrabeZa.Utils.Disposables
{
    /// <summary>
    /// Runs the given action when disposed, once per Dispose call.
    /// </summary>
    public class Disposable : IDisposable
    {
        private readonly Action _dispose;

        public Disposable(Action dispose)
        {
            _dispose = dispose ?? throw new ArgumentNullException(nameof(dispose));
        }

        public void Dispose()
        {
            _dispose();
        }
    }
}
