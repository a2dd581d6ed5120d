namespace BrabeZa.Client.Windows.Options
{
    /// <summary>
    /// The options window's tabs, by their position (OptionsViewModel numbers its sub view models
    /// in this order; IAppWindowManager.ShowOptions takes the position).
    /// </summary>
    public enum OptionsTab
    {
        General = 0,
        Account = 1,
        AdvancedProtection = 2,
        Protocol = 3,
        Shortcuts = 4,
        Browser = 5,
        Advanced = 6
    }
}
