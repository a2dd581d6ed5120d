/*
 * Defines a message that carries only a type, which Json.NET writes as the enum member's name,
 * such as "Error", instead of a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrabeZa.Client.Setup.Shared.MsiMessages;

[JsonConverter(typeof(StringEnumConverter))]
public enum XvMsiMessageType
{
  DisconnectError,
  Error
}

public class XvMsiMessage
{
  /// <summary>
  /// There is no setter, so the type can only be set through the constructor.
  /// </summary>
  public XvMsiMessageType Type { get; }

  public XvMsiMessage(XvMsiMessageType type)
  {
    Type = type;
  }
}
