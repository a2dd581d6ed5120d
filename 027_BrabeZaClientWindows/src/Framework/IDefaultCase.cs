using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The members of DefaultCase, as its callers use them.
    /// </summary>
    public interface IDefaultCase : ISwitchElement
    {
        object Result { get; set; }
    }
}
