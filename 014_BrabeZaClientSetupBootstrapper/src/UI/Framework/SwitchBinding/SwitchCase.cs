/*
 * One entry of a switch list: when the input equals Value, Result is returned.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    public class SwitchCase : ISwitchCase
    {
        public object Value { get; set; }
        public object Result { get; set; }
    }
}
