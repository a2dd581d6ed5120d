using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.Options.General
{
    /// <summary>
    /// The members of GeneralOptionsView, as its callers use them.
    /// </summary>
    public interface IGeneralOptionsView
    {
    }
}
