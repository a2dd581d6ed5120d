/*
 * Exposes the current ServicesState plus an event carrying a ServicesState.
 */
using System;

namespace BrabeZa.AppService.Implementation
{
    public interface IServicesMonitor
    {
        event Action<ServicesState> ServicesStateChanged;

        ServicesState ServicesState { get; }
    }
}
