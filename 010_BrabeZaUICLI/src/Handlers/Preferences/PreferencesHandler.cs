/*
 * Sends one GetParametersRequest that names every ParameterName and serializes the reply with
 * IParametersJsonSerializer. It writes the resulting string to the console and returns 0. Any
 * exception is logged and gives 1.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrabeZa.AppService.Grpc;
using Microsoft.Extensions.Logging;

namespace BrabeZa.UI.CLI.Handlers.Preferences;

/// <summary>
/// Prints every parameter the App Service holds as one JSON object, one key per parameter.
/// </summary>
public class PreferencesHandler : IPreferencesHandler
{
    private readonly IAppServiceClientFactory _appServiceClientFactory;
    private readonly IParametersJsonSerializer _serializer;
    private readonly ILogger<PreferencesHandler> _logger;

    public PreferencesHandler(IAppServiceClientFactory appServiceClientFactory, IParametersJsonSerializer serializer,
        ILogger<PreferencesHandler> logger)
    {
        _appServiceClientFactory = appServiceClientFactory;
        _serializer = serializer;
        _logger = logger;
    }

    public async Task<int> Handle()
    {
        _logger.LogInformation("\nStarting Preferences");
        try
        {
            _logger.LogDebug("Creating App Service client");
            var client = _appServiceClientFactory.GetClient();

            // The service answers only the names asked for, so every name is asked for.
            var request = new GetParametersRequest();
            // Enum.GetValues yields one entry per member name, so two names sharing a number would
            // give that value twice; Distinct keeps one.
            request.Parameters.Add(Enum.GetValues(typeof(ParameterName)).Cast<ParameterName>().Distinct());
            var reply = await client.GetParametersAsync(request);

            // Nothing reaches standard output before this line, so a failure prints only the retry
            // message.
            Console.WriteLine(_serializer.Serialize(reply.Parameters));
            _logger.LogInformation("Done");
            return 0;
        }
        catch (Exception ex)
        {
            // As in LaunchOnStartupHandler, only the stack trace is logged.
            _logger.LogError(ex.StackTrace);
            Console.WriteLine("Unable to get preferences, please try again");
            return 1;
        }
    }
}
