using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.General
{
    /// <summary>
    /// The members of GeneralOptionsView that its callers use through the container.
    /// </summary>
    public interface IGeneralOptionsView
    {
    }
}
