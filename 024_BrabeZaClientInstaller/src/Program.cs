/*
 * Command-line entry point for the installer. Each empty Verb class names one command; the parser
 * picks the matching class case-insensitively, and ParseCommandLine maps it to a handler whose int
 * becomes the process exit code. Handlers mostly return 0 on success and 1 when a component is
 * still installed or is missing afterwards, and parse errors give -1. The shared Install, Migrate
 * and Start helpers install the drivers before the engine. Unexpected exceptions are reported to
 * Sentry, logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommandLine;
using Common.Logging;
using BrabeZa.Client.Installer.Installers;
using SharpRaven;
using SharpRaven.Data;
namespace BrabeZa.Client.Installer
{
    [Verb("Uninstall", HelpText = "Uninstalls the TAP driver, Split Tunneling driver and the Engine")]
    internal class UninstallVerb
    {
        
    }
    /// <summary>
    /// Handled by uninstalling the engine service alone; the TAP and split tunnel drivers stay in
    /// place.
    /// </summary>
    [Verb("RemoveForUpgrade", HelpText = "Uninstalls the TAP driver, Split Tunneling driver and the Engine")]
    internal class RemoveForUpgradeVerb
    {
        
    }
    [Verb("UninstallTAP", HelpText = "Uninstalls the TAP driver")]
    internal class UninstallTAPVerb
    {

    }

    [Verb("UninstallST", HelpText = "Uninstalls the Split Tunneling driver")]
    internal class UninstallSTVerb
    {

    }

    [Verb("UninstallEngine", HelpText = "Uninstalls Engine")]
    internal class UninstallEngineVerb
    {

    }

    [Verb("Install", HelpText = "Installs the TAP driver, Split Tunneling driver and the Engine")]
    internal class InstallVerb
    {
    }
    
    [Verb("Migrate", HelpText = "Tries to Migrate")]
    internal class MigrateVerb
    {
    }

    [Verb("InstallAndMigrate", HelpText = "Installs the TAP driver, Split Tunneling driver and the Engine and then tries to Migrate")]
    internal class InstallAndMigrateVerb
    {
    }

    /// <summary>
    /// This verb and the two below only create a flag file; nothing is installed or removed.
    /// </summary>
    [Verb("FailToInstallEngine", HelpText = "Sets a flag so that attempts to install the Engine will fail.")]
    internal class FailToInstallEngineVerb
    {

    }

    [Verb("FailToInstallTAP", HelpText = "Sets a flag so that attempts to install the TAP driver will fail.")]
    internal class FailToInstallTAPVerb
    {

    }

    [Verb("FailToInstallSplitTunnel", HelpText = "Sets a flag so that attempts to install the Split Tunneling driver will fail.")]
    internal class FailToInstallSplitTunnelVerb
    {

    }

    [Verb("ShowFailureFlags", HelpText = "Shows which failure flags have been set")]
    internal class ShowFailureFlagsVerb
    {

    }

    [Verb("ClearFailureFlags", HelpText = "Clears the failure flags")]
    internal class ClearFailureFlagsVerb
    {

    }

    [Verb("Status", HelpText = "Shows the installation status")]
    internal class StatusVerb
    {

    }

    [Verb("Start", HelpText = "Tries to Start")]
    internal class StartVerb
    {
    }

    internal class Program
    {
        private static readonly ILog Log = LogManager.GetLogger<Program>();

        private static int Main(string[] args)
        {
            Log.Info("Installer CLI run with args " + string.Join(" ", args));
            var parser = new Parser(s =>
            {
                // Lets users type verbs in any casing, such as uninstall or UNINSTALL.
                s.CaseSensitive = false;
            });

            int result;

            var ravenClient = new RavenClient("https://SENTRY_PUBLIC_KEY@sentry.io/SENTRY_PROJECT_ID");
            try
            {
                result = ParseCommandLine(args, parser);
            }
            catch (Exception e)
            {
                // Rethrowing means the process ends through the unhandled exception, not through a
                // returned exit code.
                ravenClient.Capture(new SentryEvent(e));

                Log.Error(h=> h("Unexpected error in Main"), e);
                throw;
            }

            Log.Debug(x => x("Installer"));

            return result;
        }

        private static int ParseCommandLine(string[] args, Parser parser)
        {
            // Parses the command line into instances of the types decorated with VerbAttribute
            ParserResult<object> argResults = parser.ParseArguments<UninstallVerb, RemoveForUpgradeVerb, UninstallTAPVerb, UninstallSTVerb, UninstallEngineVerb, InstallVerb, FailToInstallEngineVerb, FailToInstallTAPVerb, FailToInstallSplitTunnelVerb, ShowFailureFlagsVerb, ClearFailureFlagsVerb, StatusVerb, InstallAndMigrateVerb, MigrateVerb, StartVerb>(args);
            // MapResult picks a handler by where the verb's type sits in its own type list, whose
            // order differs from ParseArguments. The lambdas below must follow MapResult's order;
            // for example, the twelfth handler serves InstallVerb.
            return argResults.MapResult<UninstallVerb, RemoveForUpgradeVerb, UninstallTAPVerb, UninstallSTVerb, UninstallEngineVerb, FailToInstallEngineVerb, FailToInstallTAPVerb, FailToInstallSplitTunnelVerb, ShowFailureFlagsVerb, ClearFailureFlagsVerb, StatusVerb, InstallVerb, InstallAndMigrateVerb, MigrateVerb, StartVerb, int>(
              x => Uninstall(),
              x =>
              {
                  // RemoveForUpgradeVerb: exit code 1 if the engine service is still listed
                  // afterwards.
                  var engineInstaller = new EngineInstaller();
                  engineInstaller.Uninstall().Wait();
                  return ( engineInstaller.IsInstalled() ) ? 1 : 0;
              },
              x =>
              {
                  // UninstallTAPVerb: exit code 1 if the TAP driver is still reported as
                  // installed.
                  var tapInstaller = new TAPInstaller();
                  tapInstaller.Remove().Wait();
                  return ( tapInstaller.IsInstalled() ) ? 1 : 0;
              },
              x =>
              {
                  // UninstallSTVerb: exit code 1 if the split tunnel driver is still reported as
                  // installed.
                  var STInstaller = new SplitTunnelInstaller();
                  STInstaller.Remove().Wait();
                  return ( STInstaller.IsInstalled() ) ? 1 : 0;
              },
              x =>
              {
                  // UninstallEngineVerb: same steps as RemoveForUpgradeVerb.
                  var engineInstaller = new EngineInstaller();
                  engineInstaller.Uninstall().Wait();
                  return ( engineInstaller.IsInstalled() ) ? 1 : 0;
              },
              x => {
                   EngineInstaller.SetFailToInstallFlag();
                  return 0;
              },
              x => {
                  TAPInstaller.SetFailToInstallFlag();
                  return 0;
              },
              x => {
                  SplitTunnelInstaller.SetFailToInstallFlag();
                  return 0;
              },
              x =>
              {
                  // Only reads the flag files, so this says nothing about what is installed.
                  Console.WriteLine(string.Format("Engine failure flag       : {0}", EngineInstaller.IsFailToInstallFlagSet()));
                  Console.WriteLine(string.Format("TAP failure flag          : {0}", TAPInstaller.IsFailToInstallFlagSet()));
                  Console.WriteLine(string.Format("Split Tunnel failure flag : {0}", SplitTunnelInstaller.IsFailToInstallFlagSet()));
                  return 0;
              },
              x => {
                  // All three flags are cleared together; no verb clears just one.
                  EngineInstaller.ClearFailToInstallFlag();
                  TAPInstaller.ClearFailToInstallFlag();
                  SplitTunnelInstaller.ClearFailToInstallFlag();
                  return 0;
              },
              x =>
              {
                  // A fresh installer per line; each query inspects the current system state.
                  Console.WriteLine(string.Format("TAP Installed    : {0}", ( new TAPInstaller() ).IsInstalled()));
                  Console.WriteLine(string.Format("ST Installed     : {0}", ( new SplitTunnelInstaller() ).IsInstalled()));
                  Console.WriteLine(string.Format("Engine Installed : {0}", ( new EngineInstaller() ).IsInstalled()));
                  Console.WriteLine(string.Format("Engine Started : {0}", ( new EngineInstaller() ).IsStarted()));
                  return 0;
              },
              x =>
              {
                  // InstallVerb: the engine starts only on full success, and the exit code is the
                  // install result whatever Start does.
                  var result = Install();
                  if(result == 0)
                  {
                      Start();
                  }
                  return result;
              },
              x =>
              {
                  // Migration runs only after a successful install, and the engine starts only
                  // after migration returns 0. The exit code is then the migration code, which can
                  // be any value the daemon returns.
                  var result = Install();
                  Log.Info("InstallAndMigrateVerb install result : " + result);
                  if(result == 0)
                  {
                      var migrationResult = Migrate();
                      Log.Info("InstallAndMigrateVerb migrate result : " + migrationResult);
                      if(migrationResult == 0)
                      {
                          Start();
                      }
                      return migrationResult;
                  }
                  return result;
              },
              x =>
              {
                  // MigrateVerb: same migrate-then-start rule, without installing first.
                  var migrationResult = Migrate();
                  Log.Info("MigrateVerb migrate result : " + migrationResult);
                  if (migrationResult == 0)
                  {
                      Start();
                  }
                  return migrationResult;
              },
              x => {
                  // Start waits at most 30 seconds and its outcome is not checked, so this verb
                  // always returns 0.
                  Start();
                  return 0;
              },
              errors =>
              {
                  // Log the errors and return failure.
                  foreach (var error in errors)
                  {
                      // Each parse error is logged at fatal level and the process exits with -1.
                      Log.Fatal(error);
                  }
                  return -1;
              });
        }

        public static int Install()
        {
            var tapInstaller = new TAPInstaller();
            var stInstaller = new SplitTunnelInstaller();
            var engineInstaller = new EngineInstaller();
            // A running engine is stopped before the drivers are touched.
            if (engineInstaller.IsStarted())
            {
                engineInstaller.Stop().Wait();
            }

            // The TAP and split tunnel drivers install on parallel tasks. Each task reports
            // whether its driver is present afterwards, whether it was installed now or earlier.
            var tapTask = Task.Factory.StartNew(() =>
            {
                if (!tapInstaller.IsInstalled())
                    tapInstaller.Install().Wait();
                return tapInstaller.IsInstalled();
            });

            var stTask = Task.Factory.StartNew(() =>
            {
                if (!stInstaller.IsInstalled())
                    stInstaller.Install().Wait();
                return stInstaller.IsInstalled();
            });

            // ok to ignore the engine for now as it deps on the driver installers
            Task.WaitAll(tapTask, stTask);

            // Runs only after both driver tasks have finished. If Install runs past the 30 second
            // wait, the check below can run before nssm has registered the service.
            if (!engineInstaller.IsInstalled())
                engineInstaller.Install().Wait(TimeSpan.FromSeconds(30));

            // For example, a missing TAP driver with everything else present gives 1.
            return tapTask.Result && stTask.Result && engineInstaller.IsInstalled() ? 0 : 1;
        }

        public static int Uninstall()
        {
            return InstallerHelper.UninstallApp();
        }
        public static int Migrate()
        {
            var engineInstaller = new EngineInstaller();
            // The engine's migration exit code, or 1 when the daemon did not finish within 60
            // seconds.
            return engineInstaller.Migrate();
        }

        public static void Start()
        {
            var engineInstaller = new EngineInstaller();
            // Waits up to 30 seconds and ignores whether the start succeeded.
            engineInstaller.Start().Wait(TimeSpan.FromSeconds(30));
           
        }

    }
}
