/*
 * A match value and the result SwitchConverter returns for it.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Framework
{
    public class SwitchCase : ISwitchCase
    {
        public object Value { get; set; }
        public object Result { get; set; }
    }
}
