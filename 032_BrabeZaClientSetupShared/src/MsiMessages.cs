namespace BrabeZa.Client.Setup.Shared.MsiMessages;

/// <summary>
/// An error the package reports; the bootstrapper shows Text to the user.
/// </summary>
public class ErrorMessage : XvMsiMessage
{
  public string Text { get; }

  public ErrorMessage(XvMsiMessageType type, string text) : base(type)
  {
    Text = text;
  }
}

/// <summary>
/// The package could not disconnect the VPN before installing.
/// </summary>
public class DisconnectErrorMessage : XvMsiMessage
{
  public DisconnectErrorMessage(XvMsiMessageType type) : base(type)
  {
  }
}
