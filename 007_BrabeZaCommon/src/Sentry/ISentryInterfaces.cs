/*
 * Declares the seams around the Sentry SDK: initialization returning an IDisposable, exception
 * capture, cache setup that reports success, and the creation and upload of minidump events for a
 * given service type and client version.
 */
using System;
using System.Threading.Tasks;
using BrabeZa.Common.Shared.IO;
using global::Sentry;

namespace BrabeZa.Common.Sentry
{
    public interface ISentryManager
    {
        IDisposable Init();
    }

    public interface ISentrySdkProxy
    {
        IDisposable Init(SentryOptions configureOptions);
        void CaptureException(Exception exception);
    }

    public interface ISentryCacheManager
    {
        bool TryInit();
    }

    public interface ISentryMinidumpEventGenerator
    {
        string GenerateEvent(string xvclientVersion);
    }

    public interface ISentryMinidumpUploader
    {
        Task UploadMinidumpsAsync(ServiceType serviceType, string xvclientVersion);
    }
}
