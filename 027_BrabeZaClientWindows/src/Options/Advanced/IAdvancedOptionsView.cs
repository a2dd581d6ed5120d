using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Advanced
{
    /// <summary>
    /// The members of AdvancedOptionsView that its callers use through the container.
    /// </summary>
    public interface IAdvancedOptionsView
    {
    }
}
