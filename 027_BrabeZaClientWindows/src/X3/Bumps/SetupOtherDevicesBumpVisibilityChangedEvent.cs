namespace BrabeZa.Client.Windows.X3.Bumps
{
    /// <summary>
    /// This event is published when <see cref="SetupOtherDevicesBumpViewModel"/> visibility is toggled
    /// </summary>
    public class SetupOtherDevicesBumpVisibilityChangedEvent
    {
        // IsVisible is set to true when the bump is opened and set to false when closed.
        public bool IsVisible { get; set; }
    }
}
