/*
 * Names the two ways a log can be handled: viewed or saved.
 */
namespace BrabeZa.Client.Windows.Framework
{
    public enum LogOperationType
    {
        ViewLog,
        SaveLog
    }
}
