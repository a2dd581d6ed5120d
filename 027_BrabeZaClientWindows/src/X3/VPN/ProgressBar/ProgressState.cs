namespace BrabeZa.Client.Windows.X3.VPN.ProgressBar
{
    /// <summary>
    /// The connection progress bar's state.
    /// </summary>
    public enum ProgressState
    {
        None,
        NotStarted,
        Indeterminate,
        Normal,
        Error,
        Finished
    }
}
