/*
 * Extends IManager with a switch from an old client to a new one.
 */
using Xc;
using Xc.Soldavel;

namespace BrabeZa.AppService.Implementation.SharedLibrary.Soldavel
{
    public interface ISoldavelManager : IManager
    {
        void SwitchClient(IClient oldClient, IClient newClient);
    }
}
