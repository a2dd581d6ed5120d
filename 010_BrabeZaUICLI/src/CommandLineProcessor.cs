/*
 * Sets up the command-line verbs of the client and runs the one named in the arguments. Each verb
 * is tied to the Handle method of an injected handler. Verbs that take a value get a default, so
 * the verb can also be typed alone. Process builds the command tree, adds the standard parser
 * features and an exception hook, and then parses and invokes. It returns the exit code: the
 * handler's result, a parser error code, or 1 when a handler throws. The only shared state is the
 * set of handlers fixed at construction.
 */
using System;
using System.CommandLine;
using System.CommandLine.Builder;
using System.CommandLine.Invocation;
using System.CommandLine.Parsing;
using System.Threading.Tasks;
using BrabeZa.UI.CLI.Handlers;
using BrabeZa.UI.CLI.Handlers.LaunchOnStartup;
using BrabeZa.UI.CLI.Handlers.Preferences;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI
{
    public class CommandLineProcessor
    {
        /// <summary>
        /// Read only by OnException. It records failures from every command, not just disconnect,
        /// under this category type.
        /// </summary>
        private readonly ILogger<IDisconnectHandler> _logger;
        private readonly IListHandler _listHandler;
        private readonly IConnectHandler _connectHandler;
        private readonly IDisconnectHandler _disconnectHandler;
        private readonly IActivateHandler _activateHandler;
        private readonly IActivationStatusHandler _activationStatusHandler;
        private readonly IActivationStatusWithReasonHandler _activationStatusWithReasonHandler;
        private readonly IStatusHandler _statusHandler;
        private readonly IProtocolHandler _protocolHandler;
        private readonly INetworkLockHandler _networkLockHandler;
        private readonly ISignOutHandler _signOutHandler;
        private readonly IDiagnosticsHandler _diagnosticsHandler;
        private readonly ILaunchOnStartupHandler _launchOnStartupCommand;
        private readonly ISetSoldavelHandler _setSoldavelHandler;
        private readonly IPreferencesHandler _preferencesHandler;
        private readonly ILightwayTurboHandler _lightwayTurboHandler;
        private readonly IPkfTunnelsHandler _pkfTunnelsHandler;

        /// <summary>
        /// Only the logger and the list, connect and disconnect handlers are rejected here when
        /// null. The rest are stored as given. Process reads each one's Handle method to build a
        /// delegate, so a null among them throws in Process before parsing. Main then catches that
        /// and returns 1.
        /// </summary>
        public CommandLineProcessor(
            ILogger<IDisconnectHandler> logger,
            IListHandler listHandler,
            IConnectHandler connectHandler,
            IDisconnectHandler disconnectHandler,
            IActivateHandler activateHandler,
            IActivationStatusHandler activationStatusHandler,
            IActivationStatusWithReasonHandler activationStatusWithReasonHandler,
            IStatusHandler statusHandler,
            IProtocolHandler protocolHandler,
            INetworkLockHandler networkLockHandler,
            ISignOutHandler signOutHandler,
            IDiagnosticsHandler diagnosticsHandler,
            ILaunchOnStartupHandler launchOnStartupCommand,
            ISetSoldavelHandler setSoldavelHandler,
            IPreferencesHandler preferencesHandler,
            ILightwayTurboHandler lightwayTurboHandler,
            IPkfTunnelsHandler pkfTunnelsHandler)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _listHandler = listHandler ?? throw new ArgumentNullException(nameof(listHandler));
            _connectHandler = connectHandler ?? throw new ArgumentNullException(nameof(connectHandler));
            _disconnectHandler = disconnectHandler ?? throw new ArgumentNullException(nameof(disconnectHandler));
            _activateHandler = activateHandler;
            _activationStatusHandler = activationStatusHandler;
            _activationStatusWithReasonHandler = activationStatusWithReasonHandler;
            _statusHandler = statusHandler;
            _protocolHandler = protocolHandler;
            _networkLockHandler = networkLockHandler;
            _signOutHandler = signOutHandler;
            _diagnosticsHandler = diagnosticsHandler;
            _launchOnStartupCommand = launchOnStartupCommand;
            _setSoldavelHandler = setSoldavelHandler;
            _preferencesHandler = preferencesHandler;
            _lightwayTurboHandler = lightwayTurboHandler;
            _pkfTunnelsHandler = pkfTunnelsHandler;
        }

        /// <summary>
        /// Builds a fresh command tree on every call. It then parses args and invokes the matched
        /// command's handler, returning the integer that Main uses as the process exit code.
        /// </summary>
        public async Task<int> Process(string[] args)
        {
            // No default is set for activationCode, unlike the other argument-taking verbs.
            var activateCommand = new Command("activate");
            var activationCodeArgument = new Argument("activationCode");
            activateCommand.AddArgument(activationCodeArgument);
            activateCommand.Handler = CommandHandler.Create<string>(_activateHandler.Handle);

            var connectCommand = new Command("connect");
            var locationArgument = new Argument("location");
            // "connect" alone passes "smart" to the connect handler; "connect X" passes "X".
            locationArgument.SetDefaultValue("smart");
            connectCommand.AddArgument(locationArgument);
            connectCommand.Handler = CommandHandler.Create<string>(_connectHandler.Handle);

            var protocolCommand = new Command("protocol");
            var protocolArgument = new Argument("protocol");
            // "protocol" with no value hands null to the handler.
            protocolArgument.SetDefaultValue(null);
            protocolCommand.AddArgument(protocolArgument);
            protocolCommand.Handler = CommandHandler.Create<string>(_protocolHandler.Handle);

            var networkLockCommand = new Command("network_lock");
            var networkLockArgument = new Argument("value");
            // As with protocol, omitting the value hands null to the handler.
            networkLockArgument.SetDefaultValue(null);
            networkLockCommand.AddArgument(networkLockArgument);
            networkLockCommand.Handler = CommandHandler.Create<string>(_networkLockHandler.Handle);

            var launchOnStartupCommand = new Command("launch_on_startup");
            var launchOnStartupArgument = new Argument("value");
            // "launch_on_startup" alone hands false to the handler; the value is bound as a bool.
            launchOnStartupArgument.SetDefaultValue(false);
            launchOnStartupCommand.AddArgument(launchOnStartupArgument);
            launchOnStartupCommand.Handler = CommandHandler.Create<bool>(_launchOnStartupCommand.Handle);

            var setSoldavelCommand = new Command("set_analytics");
            var setSoldavelArgument = new Argument("enabled");
            // The verb the user types is "set_analytics", while the handler it calls is the Soldavel
            // handler. A bare "set_analytics" passes false.
            setSoldavelArgument.SetDefaultValue(false);
            setSoldavelCommand.AddArgument(setSoldavelArgument);
            setSoldavelCommand.Handler = CommandHandler.Create<bool>(_setSoldavelHandler.Handle);

            var setLightwayTurboCommand = new Command("set_lightway_turbo");
            var setLightwayTurboArgument = new Argument("value");
            // A null default lets "set_lightway_turbo" with no value reach the handler, which then
            // only reports the current settings.
            setLightwayTurboArgument.SetDefaultValue(null);
            setLightwayTurboCommand.AddArgument(setLightwayTurboArgument);
            setLightwayTurboCommand.Handler = CommandHandler.Create<string>(_lightwayTurboHandler.Handle);

            var pkfTunnelCountCommand = new Command("turbo_tunnel_count");
            var pkfTunnelCountArgument = new Argument("value");
            // "turbo_tunnel_count" alone hands 1 to the handler; "turbo_tunnel_count 3" hands 3,
            // bound as an int.
            pkfTunnelCountArgument.SetDefaultValue(1);
            pkfTunnelCountCommand.AddArgument(pkfTunnelCountArgument);
            pkfTunnelCountCommand.Handler = CommandHandler.Create<int>(_pkfTunnelsHandler.Handle);

            // Verbs without arguments are built inline here. The argument-taking ones were built
            // above so their arguments and defaults could be set first, and they are added at the
            // end of the list.
            var cmd = new RootCommand("")
            {
                new Command("disconnect")
                {
                    Handler = CommandHandler.Create(_disconnectHandler.Handle)
                },
                new Command("activation_status")
                {
                    Handler = CommandHandler.Create(_activationStatusHandler.Handle)
                },
                new Command("activation_status_reason")
                {
                    Handler = CommandHandler.Create(_activationStatusWithReasonHandler.Handle)
                },
                new Command("status")
                {
                    Handler = CommandHandler.Create(_statusHandler.Handle)
                },
                new Command("logout")
                {
                    Handler = CommandHandler.Create(_signOutHandler.Handle)
                },
                new Command("list")
                {
                    Handler = CommandHandler.Create(_listHandler.Handle)
                },
                new Command("diagnostics")
                {
                    Handler = CommandHandler.Create(_diagnosticsHandler.Handle)
                },
                new Command("preferences")
                {
                    Handler = CommandHandler.Create(_preferencesHandler.Handle)
                },
                activateCommand,
                connectCommand,
                protocolCommand,
                networkLockCommand,
                launchOnStartupCommand,
                setSoldavelCommand,
                setLightwayTurboCommand,
                pkfTunnelCountCommand
            };

            var builder = new CommandLineBuilder(cmd);
            // Adds the library's standard middleware, such as help, version and reporting of parse
            // errors.
            builder.UseDefaults();
            // Exceptions thrown by a handler during invocation are routed to OnException.
            builder.UseExceptionHandler(OnException);
            var parser = builder.Build();

            // Parse errors, help output and handler results all come back as this one exit code.
            return await parser.InvokeAsync(args);
        }

        /// <summary>
        /// Logs the exception and forces result code 1, so InvokeAsync and then Main return 1 for a
        /// failed command.
        /// </summary>
        private void OnException(Exception ex, InvocationContext context)
        {
            _logger.LogError(ex, "Unhandled exception");
            context.ResultCode = 1;
        }
    }
}
