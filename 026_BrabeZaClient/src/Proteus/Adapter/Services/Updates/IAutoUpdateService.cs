/*
 * Reports through a value observable whether updates are available, and performs the update
 * asynchronously.
 */
using BrabeZa.Utils.Reactive;
using System.Threading.Tasks;

namespace BrabeZa.Client.Proteus.Adapter.Services.Updates
{
    public interface IAutoUpdateService
    {
        IValueObservable<bool> UpdatesAvailable { get; }
        void Bind();
        Task PerformUpdate();
    }
}
