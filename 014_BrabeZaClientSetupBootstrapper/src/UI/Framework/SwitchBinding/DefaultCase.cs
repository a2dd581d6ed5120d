/*
 * Fallback entry in a switch case list; its Result is used when no SwitchCase matches.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    public class DefaultCase : ISwitchCase
    {
        public object Result { get; set; }
    }
}
