/*
 * Declares the dialog that unlocks a dedicated IP subscription with an access code. It builds on
 * the generic dialog contract and adds the code, the subscription, error text and an awaitable
 * Unlock.
 */
using Caliburn.Micro;
using System;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Main;
using BrabeZa.Client.Windows.Managers;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Unlock
{
    /// <summary>
    /// The members of UnlockViewModel, as its callers use them.
    /// </summary>
    public interface IUnlockViewModel : IGenericDialogViewModelBase
    {
        string AccessCode { get; set; }
        string SubscriptionId { get; set; }
        string ErrorMessage { get; set; }
        bool IsValidating { get; set; }
        bool CanCancel { get; }
        bool CanUnlock { get; }
        bool IsUnknownError { get; }
        Task Unlock();
    }
}
