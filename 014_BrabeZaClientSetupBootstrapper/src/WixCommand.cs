using System.Collections.Generic;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper
{
    public interface IWixCommand
    {
        LaunchAction Action { get; }

        Display Display { get; }

        string[] GetCommandLineArgs();
    }

    /// <summary>
    /// The command Burn started the bundle with. The command line is split here in managed code with
    /// the rules of CommandLineToArgvW, since Command.GetCommandLineArgs calls shell32, which exists
    /// only on Windows.
    /// </summary>
    public class WixCommand : IWixCommand
    {
        private readonly Command _command;

        public WixCommand(Command command)
        {
            _command = command;
        }

        public LaunchAction Action => _command.Action;

        public Display Display => _command.Display;

        public string[] GetCommandLineArgs()
        {
            var args = new List<string>();
            var line = _command.CommandLine ?? string.Empty;
            var current = new StringBuilder();
            var inQuotes = false;
            var hasArg = false;

            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (c == '\\')
                {
                    // Backslashes are literal unless they come before a quote: 2n give n and a
                    // quote, 2n+1 give n and a literal quote.
                    var count = 0;
                    while (i < line.Length && line[i] == '\\') { count++; i++; }
                    if (i < line.Length && line[i] == '"')
                    {
                        current.Append('\\', count / 2);
                        if (count % 2 == 1) current.Append('"');
                        else { i--; }
                    }
                    else
                    {
                        current.Append('\\', count);
                        i--;
                    }
                    hasArg = true;
                }
                else if (c == '"')
                {
                    // A doubled quote inside quotes is one literal quote.
                    if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        current.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = !inQuotes;
                    }
                    hasArg = true;
                }
                else if ((c == ' ' || c == '\t') && !inQuotes)
                {
                    if (hasArg) args.Add(current.ToString());
                    current.Clear();
                    hasArg = false;
                }
                else
                {
                    current.Append(c);
                    hasArg = true;
                }
            }

            if (hasArg) args.Add(current.ToString());
            return args.ToArray();
        }
    }
}
