namespace BrabeZa.AppService.Implementation.Services.Dip
{
    /// <summary>
    /// Refreshes the dedicated IP subscriptions in a loop while both DIP features are on.
    /// </summary>
    internal interface IDipRefreshCaller
    {
    }
}
