/*
 * Data-free command type whose Name constant holds the ResetState command string.
 */
using BrabeZa.AppService.Grpc;
using BrabeZa.BrowserHelper.Services.Browser;

namespace BrabeZa.BrowserHelper.Handlers.Status;

public class ResetStateCommand : IBrowserCommand
{
    public const string Name = "ResetState";
}
