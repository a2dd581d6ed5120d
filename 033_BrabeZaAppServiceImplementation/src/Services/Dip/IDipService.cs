/*
 * Dip subscription operations: supported locations by subscription id, setting an access code and
 * unlocking, and per-IP token and offline checks. RefreshSubscriptions returns a tuple reporting
 * both whether the fetch succeeded and whether subscriptions changed. DipStatusChanged carries a
 * bool next to IsDipIpReady.
 */
using System;
using System.Collections.Generic;
using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Services.Dip
{
    public interface IDipService
    {
        event Action<bool> DipStatusChanged;

        bool IsDipIpReady { get; }

        IEnumerable<Country> GetDipSupportedLocations(string dipSubscriptionId);

        DipInformation[] GetAllDipInformation();

        DipLocation[] GetAllDipLocations();

        bool SetAccessCode(string dipSubscriptionId, string accessCode, string locationId);

        bool Unlock(string dipSubscriptionId, string accessCode);

        string GetAccessToken(string ip);

        (bool fetchSucceeded, bool dipSubscriptionsChanged) RefreshSubscriptions();

        void Renew();

        bool IsDipServerOffline(string ip);
    }
}
