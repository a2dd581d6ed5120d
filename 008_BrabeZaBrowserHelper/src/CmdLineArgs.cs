/*
 * Holds an array of argument strings, as passed, behind a get-only property.
 */
namespace BrabeZa.BrowserHelper
{
    public class CmdLineArgs
    {
        public CmdLineArgs(params string[] args)
        {
            Args = args;
        }
        public string[] Args { get; }
    }
}
