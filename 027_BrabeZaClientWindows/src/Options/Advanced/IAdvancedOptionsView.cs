using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.Advanced
{
    /// <summary>
    /// The members of AdvancedOptionsView, as its callers use them.
    /// </summary>
    public interface IAdvancedOptionsView
    {
    }
}
