/*
 * A switch case carrying a settable result object.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework.SwitchBinding
{
    public interface ISwitchCase
    {
        object Result { get; set; }
    }
}
