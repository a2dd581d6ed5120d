using System;
using BrabeZa.Client.Setup.Bootstrapper.Services;
using BrabeZa.Client.Setup.Bootstrapper.UI;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    /// <summary>
    /// Shows the dialog that fits an error, reports it, and returns what the user chose.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        /// <summary>
        /// ERROR_INSTALL_USEREXIT: the user cancelled.
        /// </summary>
        public const int HResultCancelled = unchecked((int)0x80070642);

        /// <summary>
        /// ERROR_INSTALL_ALREADY_RUNNING: another installation is in progress.
        /// </summary>
        public const int HResultAlreadyRunning = unchecked((int)0x80070652);

        /// <summary>
        /// ERROR_PRODUCT_VERSION: this or a newer version is already installed.
        /// </summary>
        public const int HResultProductVersion = unchecked((int)0x80070666);

        /// <summary>
        /// ERROR_INSTALL_SERVICE_FAILURE: the Windows Installer service could not be accessed.
        /// </summary>
        public const int HResultServiceFailure = unchecked((int)0x80070641);

        /// <summary>
        /// ERROR_INSTALL_PLATFORM_UNSUPPORTED / ERROR_OLD_WIN_VERSION: the Windows build is too old.
        /// </summary>
        public const int HResultPlatformUnsupported = unchecked((int)0x80070661);
        public const int HResultOldWinVersion = unchecked((int)0x8007047E);

        private readonly IShell _shell;
        private readonly IBootstrapperReportingService _reportingService;
        private readonly ILog _log;

        public ErrorHandler(IShell shell, IBootstrapperReportingService reportingService, ILog log = null)
        {
            _shell = shell ?? throw new ArgumentNullException(nameof(shell));
            _reportingService = reportingService ?? throw new ArgumentNullException(nameof(reportingService));
            _log = log ?? NoOpLog.Instance;
        }

        public ErrorAction Handle(ErrorData errorData)
        {
            if (errorData.Type == ErrorDataType.Exception)
            {
                _log.Error($"Error (can continue: {errorData.CanContinue}):{Environment.NewLine}{errorData.Error}");
            }
            else
            {
                _log.Error($"Error code 0x{errorData.Code:X}");
            }

            if (errorData.Code == HResultCancelled)
            {
                return ErrorAction.None;
            }

            // Expected conditions get their own dialog and are not reported.
            if (errorData.Type == ErrorDataType.ErrorCode)
            {
                switch (errorData.Code)
                {
                    case HResultAlreadyRunning:
                        return Log(_shell.ShowAlreadyRunning());
                    case HResultProductVersion:
                        _shell.ShowDowngrade();
                        return Log(ErrorAction.None);
                    case ErrorData.RebootRequiredCode:
                        return Log(_shell.ShowRebootRequired());
                    case HResultPlatformUnsupported:
                    case HResultOldWinVersion:
                        return Log(_shell.ShowOsBuildNotSupported());
                }
            }

            TryReport(errorData);

            if (errorData.Type == ErrorDataType.ErrorCode)
            {
                if (errorData.Code == HResultServiceFailure)
                {
                    return Log(_shell.ShowServiceFailure());
                }

                if (IsNetworkError(errorData.Code))
                {
                    return Log(_shell.ShowNetworkError());
                }

                return Log(_shell.ShowError(null, errorData.Code));
            }

            // An error the bundle can go on from is only logged and reported.
            if (errorData.CanContinue)
            {
                return ErrorAction.None;
            }

            return Log(_shell.ShowError(errorData.Error.Message, errorData.Code));
        }

        /// <summary>
        /// WinINet (0x80072EE0-0x80072F8F) and WinHTTP errors raised while downloading a payload.
        /// </summary>
        private static bool IsNetworkError(int code)
        {
            var unsigned = unchecked((uint)code);
            return unsigned >= 0x80072EE0 && unsigned <= 0x80072F8F;
        }

        private void TryReport(ErrorData errorData)
        {
            try
            {
                _reportingService.ReportError(errorData);
            }
            catch (Exception e)
            {
                _log.Error($"Error reporting failed:{Environment.NewLine}{e}");
            }
        }

        private ErrorAction Log(ErrorAction action)
        {
            _log.Info($"Error dialog decision: {action}");
            return action;
        }
    }
}
