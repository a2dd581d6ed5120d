/*
 * Contract for sending one ErrorData report, implemented by the Sentry-based reporter.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public interface IErrorReporting
    {
        void Send(ErrorData errorData);
    }
}
