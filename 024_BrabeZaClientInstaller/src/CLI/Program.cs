/*
 * Runs one installer verb per process and turns its outcome into the exit code. Main sets up file
 * logging and an error reporter, then hands the arguments and a console-writing set of actions to
 * Run. Run lets the command-line parser choose one verb type from its table and calls the action
 * mapped to that type. The action's result becomes the exit code, and a parse error or help
 * request gives -1. An exception escaping Run is reported, logged and rethrown, so the process
 * still fails.
 */
using System;
using System.Collections.Generic;
using CommandLine;
using Common.Logging;
using BrabeZa.Client.Installer.ActionsFactoryLib;
using BrabeZa.Client.Installer.Interfaces;
using BrabeZa.Client.Installer.Logging.Logging;
using SharpRaven;
using SharpRaven.Data;

namespace BrabeZa.Client.Installer.CLI
{
    /// <summary>
    /// The installer program: one verb of InstallerCommand.cs per run; the exit code is the verb's
    /// result, -1 for a parse error or a help request.
    /// </summary>
    internal static class Program
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Any exception is reported to Sentry and logged, then rethrown.
        /// </summary>
        private static int Main(string[] args)
        {
            InstallerLogging.Configure();
            Log.Info("Installer CLI run with args " + string.Join(" ", args));

            var ravenClient = new RavenClient("https://SENTRY_PUBLIC_KEY@sentry.io/SENTRY_PROJECT_ID",
                new CustomJsonPacketFactory(), null, new CustomSentryUserFactory());
            try
            {
                // The actions are given Console.Out, so their printed text is the program's
                // output, while log lines go to the file.
                return Run(args, InstallerActionsFactory.Create(Console.Out));
            }
            catch (Exception e)
            {
                ravenClient.Capture(new SentryEvent(e));
                Log.Error(h => h("Unexpected error in Main"), e);
                throw;
            }
        }

        /// <summary>
        /// Run takes the actions as an argument, so any IInstallerActions can stand behind the same
        /// verb table.
        /// </summary>
        internal static int Run(string[] args, IInstallerActions actions)
        {
            // Verb names match without regard to case; help and parse errors go to the console.
            var parser = new Parser(s =>
            {
                s.CaseSensitive = false;
                s.HelpWriter = Console.Out;
            });

            // The keys are both the dispatch table and the only types the parser may create, so a
            // new verb needs just one entry here.
            var verbs = new Dictionary<Type, Func<int>>
            {
                [typeof(UninstallVerb)] = actions.Uninstall,
                [typeof(RemoveForUpgradeVerb)] = actions.RemoveForUpgrade,
                [typeof(UninstallTAPVerb)] = actions.UninstallTAP,
                [typeof(UninstallWinTunVerb)] = actions.UninstallWinTun,
                [typeof(UninstallSTVerb)] = actions.UninstallST,
                [typeof(UninstallEngineVerb)] = actions.UninstallEngine,
                // The engine is started only after a fully successful install; a failed start does
                // not change the returned code.
                [typeof(InstallVerb)] = () =>
                {
                    var result = actions.Install();
                    // If Install returns 1, Start is skipped and the exit code is 1. If Install
                    // returns 0 and Start returns 1, the exit code is still 0.
                    if (result == 0)
                    {
                        actions.Start();
                    }
                    return result;
                },
                [typeof(MigrateVerb)] = actions.Migrate,
                [typeof(InstallAndMigrateVerb)] = actions.InstallAndMigrate,
                [typeof(FailToInstallEngineVerb)] = actions.FailToInstallEngine,
                [typeof(FailToInstallWinTunVerb)] = actions.FailToInstallWinTun,
                [typeof(FailToInstallTAPVerb)] = actions.FailToInstallTAP,
                [typeof(FailToInstallSplitTunnelVerb)] = actions.FailToInstallSplitTunnel,
                [typeof(ShowFailureFlagsVerb)] = actions.ShowFailureFlags,
                [typeof(ClearFailureFlagsVerb)] = actions.ClearFailureFlags,
                [typeof(StatusVerb)] = actions.Status,
                [typeof(StartVerb)] = actions.Start,
                [typeof(EnableLoggingVerb)] = actions.EnableLogging,
                [typeof(DisableLoggingVerb)] = actions.DisableLogging,
            };

            // ParseArguments takes an array of types, so the keys are copied out.
            var types = new Type[verbs.Count];
            verbs.Keys.CopyTo(types, 0);
            return parser.ParseArguments(args, types).MapResult(
                verb =>
                {
                    // The parsed object's type is always one of the keys, because the parser only
                    // creates the types it was given.
                    var result = verbs[verb.GetType()]();
                    Log.Info($"{verb.GetType().Name} result : {result}");
                    return result;
                },
                errors =>
                {
                    // The parser reports help and version requests as errors too, so they also end
                    // here with -1.
                    foreach (var error in errors)
                    {
                        Log.Fatal(error);
                    }
                    return -1;
                });
        }
    }
}
