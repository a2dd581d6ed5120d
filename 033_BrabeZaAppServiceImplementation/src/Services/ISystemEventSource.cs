/*
 * Raises a parameterless SystemWake event.
 */
using System;

namespace BrabeZa.AppService.Implementation.Services
{
    public interface ISystemEventSource
    {
        event Action SystemWake;
    }
}
