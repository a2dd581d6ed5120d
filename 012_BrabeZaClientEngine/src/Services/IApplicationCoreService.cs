/*
 * Contract for the core application service. It exposes current and past application status,
 * network status and data, and an observable of status changes, plus methods to initialize,
 * refresh, reset and unsubscribe.
 */
using BrabeZa.Client.Engine.Dto;
using System;
using System.ComponentModel;

namespace BrabeZa.Client.Engine.Services
{
    public interface IApplicationCoreService: INotifyPropertyChanged
    {
        ApplicationStatusHistory[] StatusHistory { get; }
        ApplicationStatus CurrentStatus { get; }
        NetworkStatus CurrentNetworkStatus { get; }
        NetworkChangedData NetworkData { get; }
        IObservable<VpnStatusEvent> StatusChanges { get; }
        void ResetState();
        void ClearActivationError();
        ApplicationStatus RefreshStatus();
        void Initialize();
        bool TryInitialize();
        void Unsubscribe();
        bool IsMainClientAppInstance();
    }
}
