/*
 * Parses one verb from the command line and runs the matching network or platform operation,
 * returning that operation's result as the process exit code. ParseCommandLine builds one WMI
 * service, adapter helper and DNS guard before parsing, and most verb handlers share those
 * instances. The verb option classes at the end hold no logic: the parser picks one by its Verb
 * name and passes it to the handler at the same position in MapResult. EnforceDNS and RestoreDNS
 * run in separate processes and share state through file storage in the machine TEMP folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommandLine;
using Common.Logging;
using BrabeZa.EngineUtils;
using BrabeZa.Utils;
using BrabeZa.Utils.Persistance;
using BrabeZa.Utils.Services;
using BrabeZa.Utils.Services.Platform;
using BrabeZa.Utils.Services.Processes;
using BrabeZa.Utils.Services.Wmi;
using BrabeZa.Utils.ShellTools;
using BrabeZa.Common.Shared.Extensions;
using BrabeZa.Common.Shared.IO;
using Console = System.Console;

namespace CalneRo
{
    class Program
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the handler's exit code. Any exception that escapes parsing or a handler is
        /// reported, logged and rethrown, so the process ends on the unhandled exception instead of
        /// returning a code.
        /// </summary>
        static int Main(string[] args)
        {
            Log.Debug("CalneRo " + args.ToStringJoin(" "));
            // Turning off case sensitivity makes name matching case-insensitive, so enforcedns
            // selects the EnforceDNS verb.
            var parser = new Parser(s => { s.CaseSensitive = false; });
            const string sentryDsn = "<SENTRY_DSN>";

            int exitCode;

            try
            {
                exitCode = ParseCommandLine(args, parser);
            }
            catch (Exception ex)
            {
                ErrorReporting.Report(ex, sentryDsn);
                Log.Error("Unexpected error in Main", ex);
                // A bare throw keeps the original stack trace after reporting and logging.
                throw;
            }

            Log.Debug("Exiting CalneRo");
            return exitCode;
        }
        
        /// <summary>
        /// Builds the shared services, then dispatches on the parsed verb. MapResult calls one
        /// lambda: either the one for the parsed verb or the errors lambda when parsing fails.
        /// </summary>
        static int ParseCommandLine(string[] args, Parser parser)
        {
            // Off Windows the verbs reach the WMI stand-in (stubs/WmiStandIn).
            IWmiService wmiService = Environment.OSVersion.Platform == PlatformID.Win32NT ? new WmiService() : (IWmiService)new BrabeZa.WmiStandIn.WmiStandInService();
            // This helper wraps whichever WMI service was chosen above and is shared by the DNS
            // guard and most handlers.
            var networkAdaptersHelper = new NetworkAdaptersHelper(wmiService);


            // DnsLeakGuard keeps its state in the machine-level TEMP folder rather than the
            // user's, so EnforceDNS and a later RestoreDNS run in separate processes share the
            // same storage. Where no machine-level TEMP is set (Mono), the system temp folder is used.
            var dnsLeakGuard =
                new DnsLeakGuard(networkAdaptersHelper,
                    new PlainFileStorage(Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine).IfNullOrEmpty(System.IO.Path.GetTempPath())));
            
            // The handler lambdas in MapResult are matched by position to these type arguments, so
            // a new verb must be added at the same place in both lists.
            return parser.ParseArguments<EnforceDnsOptions,
                    RestoreDnsOptions,
                    ListAdapters,
                    Flush,
                    SetMetric,
                    EnableAdapter,
                    DisableAdapter,
                    ClientVersionOptions,
                    Windows7SP1PatchInfo,
                    OptimizeNetwork,
                    DeOptimizeNetwork,
                ListWifiNetworks
                >(args)
                .MapResult(
                    (EnforceDnsOptions x) => dnsLeakGuard.EnforceDns(x.DeviceId) ? 0 : -1,
                    (RestoreDnsOptions ro) =>
                    {
                        // Undoes what an earlier EnforceDNS process saved in the shared storage.
                        // This handler returns 0 whenever RestoreDns completes without throwing.
                        dnsLeakGuard.RestoreDns();
                        return 0;
                    },
                    (ListAdapters la) =>
                    {
                        // Prints one "SettingID: Description" line per adapter under an
                        // "Adapters:" header, using a fresh helper over the same WMI service.
                        Console.WriteLine($"Adapters:\r\n{new NetworkAdaptersHelper(wmiService).GetAdapters().Select(ad => $"{ad.Data.SettingID}: {ad.Data.Description}").ToStringJoin("\r\n")}");
                        return 0;
                    },
                    (Flush f) =>
                    {
                        // Both flushes share one try, so a failure in the DNS flush skips the
                        // NetBIOS flush. Errors are only logged, and the exit code stays 0.
                        try
                        {
                            Console.WriteLine("Flushing the DNS Cache...");
                            networkAdaptersHelper.FlushDnsResolverCache();

                            Console.WriteLine("Flushing the NetBIOS cache...");
                            networkAdaptersHelper.FlushNetBiosCache();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                        return 0;
                    },
                    (SetMetric sm) =>
                    {
                        // A failure is logged and not surfaced: the exit code is 0 whether or not
                        // the metric was set.
                        try
                        {
                            Console.WriteLine("Setting the interface metric");
                            networkAdaptersHelper.FixInterfaceMetric();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex);
                        }
                        return 0;
                    },
                    (EnableAdapter ea) =>
                    {
                        // Exceptions from enabling or disabling are not caught here and reach
                        // Main's handler.
                        networkAdaptersHelper.EnableAdapter();
                        return 0;
                    },
                  (DisableAdapter da) =>
                  {
                      networkAdaptersHelper.DisableAdapter();
                      return 0;
                  },
                    (ClientVersionOptions v) =>
                    {
                        Console.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3));
                        return 0;
                    },
                    (Windows7SP1PatchInfo win7) =>
                    {
                        // Unlike the other verbs, this one carries its answer in the exit code: 1
                        // when HasWindowsSecurityPatch is true and 0 when it is false, so a caller
                        // must read 0 as "not found" rather than success.
                        var platForm = new PlatformServices(new RegistryService(), new EnvironmentService(),new DiskIOService(), new ProcessService());
                        return platForm.HasWindowsSecurityPatch() ? 1 : 0;
                    },
                    (OptimizeNetwork optimizeNetwork) =>
                    {
                        // Auto-tuning and heuristics are fixed in separate try blocks, so a
                        // failure in the first still lets the second run.
                        try
                        {
                            networkAdaptersHelper.FixAutoTuning();
                        }
                        catch (Exception ex)
                        {
                            // When an external process fails, its captured standard error becomes
                            // the log message, with the exception attached.
                            if (ex is ProcessFailedException)
                                Log.Error(((ProcessFailedException)ex).Output.StdErr, ex);
                            else
                                Log.Error(ex);
                        }
                        try
                        {
                            networkAdaptersHelper.FixHeuristics();
                        }
                        catch (Exception ex)
                        {
                            if (ex is ProcessFailedException)
                                Log.Error(((ProcessFailedException)ex).Output.StdErr, ex);
                            else
                                Log.Error(ex);
                        }
                        // Returns 0 even when both steps failed.
                        return 0;
                    },
                    (DeOptimizeNetwork deOptimizeNetwork) =>
                    {
                        try
                        {
                            // A failure here is logged the same way, and the verb still exits 0.
                            networkAdaptersHelper.UnfixHeuristics();
                        }
                        catch (Exception ex)
                        {
                            if (ex is ProcessFailedException)
                                Log.Error(((ProcessFailedException)ex).Output.StdErr, ex);
                            else
                                Log.Error(ex);
                        }
                        return 0;
                    },
                    (ListWifiNetworks la) =>
                    {
                        // Writes the Wi-Fi network information to stdout as JSON.
                        Console.WriteLine(WifiUtil.GetAllWifiNetworksInformation().ToJson());
                        return 0;
                    },
                    errors =>
                    {
                        // Each parse error, such as an unknown verb or a missing required
                        // FromDevice, is logged at fatal level, and the process exits with -1.
                        foreach (var error in errors)
                        {
                            Log.Fatal(error);
                        }
                        return -1;
                    }
                );
        }
    }

    #region Command Line Verbs

    /// <summary>
    /// The handler passes DeviceId to EnforceDns and maps a true result to exit code 0 and false to
    /// -1.
    /// </summary>
    [Verb("EnforceDNS", HelpText = "Sets DNS to all adapters based on auto-discovered belvinex adapter's value. Outputs the config dump in json to stdout.")]
    internal class EnforceDnsOptions
    {
        /// <summary>
        /// As a sequence option, it collects several space-separated values given after --Servers.
        /// </summary>
        [Option("Servers", HelpText = "List of DNS servers to set up")]
        public IEnumerable<string> DnsServers { get; set; }

        /// <summary>
        /// Because of Required = true, EnforceDNS without FromDevice fails parsing and goes to the
        /// errors handler.
        /// </summary>
        [Option("FromDevice", HelpText = "Device path to get the DNS settings from. Can be: Adapter name, Adapter GUID, Interface Index, Interface Alias", Required = true)]
        public string DeviceId { get; set; }
    }

    /// <summary>
    /// Runs in a later process than EnforceDNS and relies on the state that run left in the machine
    /// TEMP storage.
    /// </summary>
    [Verb("RestoreDNS", HelpText = "Sets DNS to all adapters based on auto-discovered belvinex adapter's value")]
    internal class RestoreDnsOptions
    {
        [Option("DnsConfigJson", HelpText = "Config dump in json returned by setdns command.")]
        public string DnsConfigJson { get; set; }
    }

    [Verb("Flush", HelpText = "Flushes the DNS and NetBIOS caches")]
    internal class Flush
    {
    }

    [Verb("SetMetric", HelpText = "Fix the interface metric of the TAP adapter")]
    internal class SetMetric
    {
    }

    [Verb("Exit")]
    internal class ExitOptions
    {
    }

    [Verb("ListAdapters", HelpText = "Lists DNS adapters with IDs")]
    internal class ListAdapters
    {}

    [Verb("EnableAdapter", HelpText = "Enable Adapter")]
    internal class EnableAdapter
    {}

    [Verb("DisableAdapter", HelpText = "Disable Adapter")]
    internal class DisableAdapter
    {
    }

    [Verb("ClientVersion", HelpText = "Show Version")]
    internal class ClientVersionOptions
    {
    }

    /// <summary>
    /// Exit code 1 means the security patch was found, and 0 means it was not.
    /// </summary>
    [Verb("Windows7SP1PatchInfo", HelpText = "Windows 7 SP1 Patch Info")]
    internal class Windows7SP1PatchInfo
    {}

    /// <summary>
    /// This class and the verb classes after it have no members; the verb name alone selects the
    /// handler.
    /// </summary>
    [Verb("OptimizeNetwork", HelpText = "Fix Receive Window Auto-Tuning Level and Heuristics")]
    internal class OptimizeNetwork
    { }

    /// <summary>
    /// Only the heuristics reset is run for this verb in ParseCommandLine.
    /// </summary>
    [Verb("DeOptimizeNetwork", HelpText = "Reset Receive Window Auto-Tuning Level and Heuristics to OS defaults")]
    internal class DeOptimizeNetwork
    { }

    /// <summary>
    /// Its handler prints JSON and always returns 0 unless the Wi-Fi query throws.
    /// </summary>
    [Verb("ListWifiNetworks", HelpText = "Lists Avaliable Wifi Networks")]
    internal class ListWifiNetworks
    {
    }

    #endregion
}
