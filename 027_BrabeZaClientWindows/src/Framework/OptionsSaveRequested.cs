/*
 * A message type that carries no data, so only its type identifies it.
 */
namespace BrabeZa.Client.Windows.Framework
{
    public class OptionsSaveRequested
    {
    }
}
