using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The members of SwitchCase that its callers use through the container.
    /// </summary>
    public interface ISwitchCase
    {
        object Value { get; set; }
        object Result { get; set; }
    }
}
