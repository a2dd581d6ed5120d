/*
 * Tracks app-window used-state handles. Each set call stores the provider's disposable under a new
 * GUID and type, and a release removes and disposes the matching entry.
 */
using KAPE.Updater.Interfaces;
using System.Collections.Concurrent;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Updater
{
	public class AppActivityManager : IAppActivityManager
	{
		private readonly IUpdateProvider _updateProvider;
		private readonly ConcurrentDictionary<UsedHandle, IDisposable> _windowUsedHandles = new ConcurrentDictionary<UsedHandle, IDisposable>();

		public AppActivityManager(IUpdateProvider updateProvider)
		{
			_updateProvider = updateProvider;
		}

		public string SetAppWindowToUsedState(BrabeZa.AppService.Grpc.HandleType type)
		{
			var handleId = Guid.NewGuid().ToString();
			var handle = _updateProvider.SetAppWindowToUsedState();
			_windowUsedHandles.TryAdd(new UsedHandle { Handle = handleId, Type = type }, handle);

			return handleId;
		}

		public void ReleaseAppWindowFromUsedState(UsedHandle handle)
		{
			// Matches on Handle and Type values because UsedHandle has no equality of its own, so
			// a caller's new instance still finds the stored key.
			var strHandle = _windowUsedHandles.FirstOrDefault(x => x.Key.Handle == handle.Handle && x.Key.Type == handle.Type);
			// A default pair means no match, so an unknown or already released handle is ignored.
			if (!strHandle.Equals(default(KeyValuePair<UsedHandle, IDisposable>)))
			{
				_windowUsedHandles.TryRemove(strHandle.Key, out _);
				strHandle.Value.Dispose();
			}
		}
	}

	public class UsedHandle
    {
        public string Handle { get; init; }
        public HandleType Type { get; init; }
    }
}
