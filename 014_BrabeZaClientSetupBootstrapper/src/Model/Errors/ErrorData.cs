using System;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public enum ErrorDataType
    {
        ErrorCode,
        Exception,
    }

    /// <summary>
    /// What the user chose on an error dialog.
    /// </summary>
    public enum ErrorAction
    {
        None,
        Retry,
        Reboot,
        Report,
    }

    public static class ErrorCodes
    {
        public const int S_OK = 0;
    }

    /// <summary>
    /// An engine status code or an exception, to be shown, reported and used as the exit code.
    /// </summary>
    public class ErrorData
    {
        /// <summary>
        /// ERROR_SUCCESS_REBOOT_REQUIRED as an HRESULT.
        /// </summary>
        public const int RebootRequiredCode = unchecked((int)0x80070BC2);

        public static ErrorData RebootRequired => new ErrorData(RebootRequiredCode);

        public ErrorData(int code)
        {
            Type = ErrorDataType.ErrorCode;
            Code = code;
            CanContinue = true;
        }

        public ErrorData(Exception error, bool canContinue = false)
        {
            Type = ErrorDataType.Exception;
            Error = error ?? throw new ArgumentNullException(nameof(error));
            Code = error.HResult;
            CanContinue = canContinue;
        }

        public ErrorDataType Type { get; }

        public int Code { get; }

        public Exception Error { get; }

        /// <summary>
        /// False when the error stops the bundle.
        /// </summary>
        public bool CanContinue { get; }
    }

    public interface IErrorHandler
    {
        ErrorAction Handle(ErrorData errorData);
    }

    public interface IBootstrapperReportingService
    {
        void ReportError(ErrorData errorData);
    }
}
