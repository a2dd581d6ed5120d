namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// An entry of a SwitchConverter's case list: a case or the default.
    /// </summary>
    public interface ISwitchElement
    {
    }
}
