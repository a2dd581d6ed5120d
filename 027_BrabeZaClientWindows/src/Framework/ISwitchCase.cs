using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The members of SwitchCase, as its callers use them.
    /// </summary>
    public interface ISwitchCase : ISwitchElement
    {
        object Value { get; set; }
        object Result { get; set; }
    }
}
