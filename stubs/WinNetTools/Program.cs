// Stand-in for the Windows programs netsh.exe, ipconfig.exe, powershell.exe and route.exe: the forms of them that
// BrabeZa's network helpers run. They change and read the adapter state in NetState, as the real ones
// change the machine. First argument: the tool's name (the scripts in path/ pass it).
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace WinNetTools
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: WinNetTools netsh|ipconfig|powershell|route <args>");
                return 1;
            }
            var rest = args.Skip(1).ToArray();
            switch (args[0].ToLowerInvariant().Replace(".exe", ""))
            {
                case "netsh": return Netsh(rest);
                case "ipconfig": return Ipconfig(rest);
                case "powershell": return PowerShell(rest);
                case "route": return Route(rest);
            }
            Console.Error.WriteLine("unknown tool " + args[0]);
            return 1;
        }

        static string Opt(string[] a, string name) =>
            a.Where(x => x.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase)).Select(x => x.Substring(name.Length + 1)).FirstOrDefault();

        static int Netsh(string[] a)
        {
            var words = a.Select(x => x.ToLowerInvariant()).ToArray();
            var cmd = string.Join(" ", words.TakeWhile(w => !w.Contains("=")).Take(4));
            cmd = cmd.Replace("interface ", "int ").Replace("int ipv4 ", "int ip ");
            return NetState.Update(state => Netsh(a, words, cmd, state));
        }

        static int Netsh(string[] a, string[] words, string cmd, NetState state)
        {
            if (cmd == "int tcp set global" && Opt(a, "autotuninglevel") != null)
            {
                state.TcpGlobal["autotuninglevel"] = Opt(a, "autotuninglevel").ToLowerInvariant();
                Console.WriteLine("Ok.");
                return 0;
            }
            if (cmd.StartsWith("int tcp set heuristics") && words.Length == 5 && (words[4] == "enabled" || words[4] == "disabled"))
            {
                state.TcpGlobal["heuristics"] = words[4];
                Console.WriteLine("Ok.");
                return 0;
            }
            if (cmd.StartsWith("int ip set interface") && words.Length >= 5 && Opt(a, "metric") != null)
            {
                var adapter = state.Find(a[4]);
                if (adapter == null)
                    return NotFound();
                adapter.Metric = int.Parse(Opt(a, "metric"));
                Console.WriteLine("Ok.");
                return 0;
            }
            if (cmd == "int ip set dnsservers" || cmd == "int ip add dnsservers")
            {
                var adapter = state.Find(Opt(a, "name"));
                if (adapter == null || !adapter.NetEnabled)
                    return NotFound();
                if (cmd == "int ip set dnsservers" && words.Contains("dhcp"))
                {
                    adapter.StaticNameServers = new string[0];
                    return 0;
                }
                IPAddress address;
                if (!IPAddress.TryParse(Opt(a, "address") ?? "", out address))
                {
                    Console.WriteLine("The parameter is incorrect.");
                    return 1;
                }
                adapter.StaticNameServers = cmd == "int ip set dnsservers" && words.Contains("static")
                    ? new[] { address.ToString() }
                    : adapter.StaticNameServers.Concat(new[] { address.ToString() }).ToArray();
                return 0;
            }
            Console.WriteLine("The following command was not found: {0}.", string.Join(" ", a));
            return 1;
        }

        static int NotFound()
        {
            Console.WriteLine("Element not found.");
            return 1;
        }

        static int Ipconfig(string[] a)
        {
            if (a.Length == 1 && a[0].Equals("/flushdns", StringComparison.OrdinalIgnoreCase))
            {
                NetState.Update(state => state.DnsCacheFlushes++);
                Console.WriteLine();
                Console.WriteLine("Windows IP Configuration");
                Console.WriteLine();
                Console.WriteLine("Successfully flushed the DNS Resolver Cache.");
                return 0;
            }
            // Any other form, even a bare ipconfig (which on Windows lists the adapters), gets
            // this error in this stub.
            Console.WriteLine("Error: unrecognized or incomplete command line.");
            return 1;
        }

        /// <summary>
        /// Runs the one script form the helpers send:
        /// Get-DnsClientServerAddress ... | where InterfaceAlias -eq "alias" | select -ExpandProperty ServerAddresses
        /// </summary>
        static int PowerShell(string[] a)
        {
            var i = Array.FindIndex(a, x => x.Equals("-EncodedCommand", StringComparison.OrdinalIgnoreCase));
            var c = Array.FindIndex(a, x => x.Equals("-Command", StringComparison.OrdinalIgnoreCase));
            var script = i >= 0 && i + 1 < a.Length
                ? Encoding.Unicode.GetString(Convert.FromBase64String(a[i + 1]))
                : string.Join(" ", a.Skip(c + 1));
            // Only this one pipeline is recognised, matched as an exact string; any other script
            // fails here with exit code 1, even one that real PowerShell would run.
            var m = Regex.Match(script, "^Get-DnsClientServerAddress -AddressFamily IPv4 +\\| where InterfaceAlias -eq \"((?:`.|[^\"`])*)\" \\| select -ExpandProperty ServerAddresses$");
            if (!m.Success)
            {
                Console.Error.WriteLine("The term is not recognized as the name of a cmdlet: " + script);
                return 1;
            }
            var alias = Regex.Replace(m.Groups[1].Value, "`(.)", "$1");
            var adapter = NetState.Load().Adapters.FirstOrDefault(x => x.NetEnabled && x.InterfaceAlias == alias);
            if (adapter != null)
            {
                var servers = adapter.StaticNameServers.Length > 0 ? adapter.StaticNameServers : adapter.DhcpNameServers;
                foreach (var server in servers)
                    Console.WriteLine(server);
            }
            return 0;
        }

        /// <summary>route [-p] add|delete &lt;destination&gt; mask &lt;mask&gt; &lt;gateway&gt;</summary>
        static int Route(string[] a)
        {
            var persistent = a.Length > 0 && a[0] == "-p";
            var w = a.Skip(persistent ? 1 : 0).ToArray();
            // Only add and delete are handled, in exactly this word order; route print, route
            // change and the metric and if options that route.exe accepts all just print the usage
            // line here.
            if (w.Length != 5 || w[2].ToLowerInvariant() != "mask" || (w[0] != "add" && w[0] != "delete"))
            {
                Console.WriteLine("Manipulates network routing tables.");
                return 1;
            }
            return NetState.Update(state => Route(w, persistent, state));
        }

        static int Route(string[] w, bool persistent, NetState state)
        {
            var match = state.Routes.FirstOrDefault(r => r.Destination == w[1] && r.Mask == w[3] && r.Gateway == w[4]);
            if (w[0] == "add")
            {
                if (match != null)
                {
                    Console.WriteLine("The route addition failed: The object already exists.");
                    return 1;
                }
                state.Routes.Add(new RouteState { Destination = w[1], Mask = w[3], Gateway = w[4], Persistent = persistent });
            }
            else
            {
                if (match == null)
                {
                    Console.WriteLine("The route deletion failed: Element not found.");
                    return 1;
                }
                state.Routes.Remove(match);
            }
            Console.WriteLine(" OK!");
            return 0;
        }
    }
}
