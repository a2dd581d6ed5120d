using System;
using BrabeZa.BrowserHelper.Handlers;
using BrabeZa.BrowserHelper.Handlers.Connection;
using BrabeZa.BrowserHelper.Handlers.IAM;
using BrabeZa.BrowserHelper.Handlers.Location;
using BrabeZa.BrowserHelper.Handlers.Others;
using BrabeZa.BrowserHelper.Handlers.Prefs;
using BrabeZa.BrowserHelper.Handlers.Status;
using BrabeZa.BrowserHelper.Handlers.PWM;
using BrabeZa.BrowserHelper.Handlers.Mfa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrabeZa.BrowserHelper.Services.Browser
{
  // Read-only JSON converter for deserializing a JSON object (containing a "method" key) into IBrowserCommand
  public class JsonBrowserCommandConverter : JsonConverter
  {
    /// <summary>
    /// Only reading is supported, so Newtonsoft uses its default writing for these objects.
    /// </summary>
    public override bool CanWrite => false;

    public override bool CanConvert(Type objectType)
    {
      // Only the interface type itself matches, so concrete command classes are deserialized
      // without this converter.
      return objectType.Equals(typeof(IBrowserCommand));
    }

    // Example JSON:
    // { "method": IBrowserCommandName, "params": { BrowserCommand properties } }
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
      // Parse JSON into IBrowserCommand name and params
      var (commandName, jObjectParams) = ParseCommand(reader);

      // Create the target class based on the command name
      return commandName switch
      {
        "GetStatus" => new GetStatusCommand(),
        "GetLocations" => new GetLocationsCommand(),
        "ResetState" => new ResetStateCommand(),

        // Location
        "SelectLocation" => jObjectParams?.ToObject<SelectLocationCommand>(serializer),

        // Prefs
        "GetPreferences" => new GetPreferencesCommand(),

        // Connection
        "Disconnect" => new DisconnectCommand(),
        "RetryConnect" => new RetryConnectCommand(),
        "Connect" => jObjectParams?.ToObject<ConnectCommand>(serializer) ?? throw new Exception("Connect command parameters are missing"),

        // IAM
        "GetMessages" => new GetMessagesCommand(),

        // Others
        "OpenPreferences" => new OpenPreferencesCommand(),
        "LaunchApp" => new LaunchAppCommand(),

        // PWM
        "GetAPIAccessToken" => new GetApiAccessTokenCommand(),
        "FetchAPIAccessToken" => new FetchApiAccessTokenCommand(),

        // MFA
        "RequestMfaCode" => new RequestMfaCodeCommand(),
        "ValidateMfaCode" => jObjectParams?.ToObject<ValidateMfaCodeCommand>(serializer) ?? throw new Exception("ValidateMfaCode command parameters are missing"),

        // Unknown command
        _ => throw new Exception($"Unsupported or missing command name: {commandName}"),
      };
    }

    // Writing is not supported
    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
      throw new NotImplementedException("This is a read-only converter");
    }

    // Parses the JObject and returns a tuple of the command name and params (a command containing no params will have a null JObject)
    private (string?, JObject?) ParseCommand(JsonReader reader)
    {
      // The reader must already be on the start of the object.
      if (reader.TokenType != JsonToken.StartObject)
      {
        throw new Exception("Unexpected JSON structure, expected an object");
      }

      string? commandName = null;
      JObject? jObjectParams = null;
      // Reads to the end of the input, so nested objects not loaded as params are skipped and keys
      // may come in any order; a repeated key keeps the last value.
      while (reader.Read())
      {
        if (reader.TokenType == JsonToken.PropertyName)
        {
          switch (reader.Value)
          {
            // Found "method" key
            case "method":
              // ReadAsString moves onto the value, so the next Read goes on to the following key.
              commandName = (string?)reader.ReadAsString();
              break;
            // Found "params" object
            case "params":
              // Moves from the property name onto the value token, which JObject.Load needs as its
              // start.
              reader.Read();
              jObjectParams = JObject.Load(reader);
              break;
            // Key may not have been recognized, skip
            default:
              // Skips over a nested value of an unknown key so that its inner keys are not read as
              // top-level keys.
              reader.Skip();
              break;
          }
        }
      }
      return (commandName, jObjectParams);
    }
  }
}
