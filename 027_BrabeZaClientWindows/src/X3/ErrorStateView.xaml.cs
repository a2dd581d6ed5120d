/*
 * Partial code-behind class for this view; its parameterless constructor does no work.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrabeZa.Client.Windows.X3
{
    public partial class ErrorStateView
    {
        public ErrorStateView()
        {
        }
    }
}
