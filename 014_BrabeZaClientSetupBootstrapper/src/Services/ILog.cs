/*
 * Six-level logging contract that takes any object as its message, implemented by the
 * engine-backed log and the no-op log.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public interface ILog
    {
        void Trace(object message);

        void Debug(object message);

        void Info(object message);

        void Warn(object message);

        void Error(object message);

        void Fatal(object message);
    }
}
