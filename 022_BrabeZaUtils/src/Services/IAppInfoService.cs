/*
 * Declares a single method, GetVersion, returning a System.Version value.
 */
using System;

namespace BrabeZa.Utils.Services
{
    public interface IAppInfoService
    {
        Version GetVersion();
    }
}
