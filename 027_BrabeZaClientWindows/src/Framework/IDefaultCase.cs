using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    /// <summary>
    /// The members of DefaultCase that its callers use through the container.
    /// </summary>
    public interface IDefaultCase
    {
        object Result { get; set; }
    }
}
