using BrabeZa.Client.Windows.X3.Shared;
using Common.Logging;
using BrabeZa.Client.Windows.Managers.Settings;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Dto;
using BrabeZa.Client.Engine.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using BrabeZa.Common.Shared.Extensions;
using Caliburn.Micro;
using BrabeZa.Client.EngineProxy.Services;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Managers
{
    /// <summary>
    /// The members of ActivationService, as its callers use them.
    /// </summary>
    public interface IActivationService
    {
        void SignInWithCode(string activationCode);
        Task<SignInWithWebTokenReply> SignInWithTokenAsync(int tokenHash);
        void SignOut();
        void StartFreeTrial(string email);
        Task<SendSignInLinkResponse> SendSignInLinkAsync(string email);
    }
}
