/*
 * ILog whose six methods all discard their message, with a shared Instance for callers that need a
 * log but want no output.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Services
{
    public class NoOpLog : ILog
    {
        public static readonly NoOpLog Instance = new NoOpLog();

        public void Debug(object message)
        {
        }

        public void Error(object message)
        {
        }

        public void Fatal(object message)
        {
        }

        public void Info(object message)
        {
        }

        public void Trace(object message)
        {
        }

        public void Warn(object message)
        {
        }
    }
}
