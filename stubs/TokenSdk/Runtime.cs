// Stand-in for the client SDK's C# bindings: the runtime pieces of the uniffi-generated code
// (objects over a handle) and the SDK's API error, raised for every call that needs a server.
using System;
using System.Runtime.InteropServices;

namespace uniffi
{
    /// <summary>Handle of an SDK object. The stand-in's objects live in managed code, so the
    /// handle is a counter value that releases nothing.</summary>
    public abstract class FFISafeHandle : SafeHandle
    {
        private static long _next;

        protected FFISafeHandle() : base(IntPtr.Zero, true)
        {
            SetHandle(new IntPtr(System.Threading.Interlocked.Increment(ref _next)));
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle() => true;
    }

    /// <summary>An SDK object; Dispose releases its handle, after which calls throw.</summary>
    public abstract class FFIObject<THandle> : IDisposable where THandle : FFISafeHandle, new()
    {
        private readonly THandle _handle = new THandle();

        protected void CheckNotDisposed()
        {
            if (_handle.IsClosed)
                throw new ObjectDisposedException(GetType().Name);
        }

        public THandle GetHandle() => _handle;

        public void Dispose() => _handle.Dispose();
    }
}

namespace uniffi.dalnelor_shared_types
{
    /// <summary>Errors of the SDK's API requests.</summary>
    public class ApiRequestException : Exception
    {
        public ApiRequestException(string message) : base(message) { }

        /// <summary>The API server could not be reached.</summary>
        public class Network : ApiRequestException
        {
            public Network(string message) : base(message) { }
        }

        /// <summary>Raised by the stand-in for every call that needs the API server at
        /// <paramref name="domain"/>: no such server is reachable from here.</summary>
        internal static Network Unreachable(string domain, string call) =>
            new Network($"{call}: API server {domain} unreachable");
    }
}
