namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// How the animated progress moves to a new value: on from where it is, from the beginning, or back to zero.
    /// </summary>
    public enum AnimatedProgressMode
    {
        Normal,
        FromBeginning,
        Reset
    }
}
