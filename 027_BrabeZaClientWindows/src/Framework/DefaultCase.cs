/*
 * Holds the result SwitchConverter returns when no case value matches.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public class DefaultCase : IDefaultCase
    {
        public object Result { get; set; }
    }
}
