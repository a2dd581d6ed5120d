namespace BrabeZa.Client.Windows.Options.Protocol
{
    using System.Windows;
    using BrabeZa.Client.Engine;
    using BrabeZa.Client.Windows.Main;
    using BrabeZa.Common.Shared.Extensions;
    using Languages;

    public partial class ProtocolOptionsViewModel
    {
        /// <summary>
        /// Lightway Turbo runs only with Auto or Lightway. Moving to another protocol while Turbo is
        /// on asks first; on OK Turbo is switched off and the change goes ahead, otherwise it is
        /// refused. Every other change is approved without asking.
        /// </summary>
        private bool CheckSelectedAutoIsChanging(VpnProtocol newProtocol, VpnProtocol currentProtocol)
        {
            if (!LightwayTurboEnabled || newProtocol == currentProtocol ||
                newProtocol.IsOneOf(VpnProtocol.Automatic, VpnProtocol.LightwayUdp))
            {
                return true;
            }

            var (result, _) = _dialogService.ShowGenericDialog(new GenericDialogParams
            {
                MessageText = LanguageHelper.ReadKey("options.protocol.lightway_turbo_disable.text"),
                WindowTitleText = LanguageHelper.ReadKey("options.protocol.lightway_turbo_disable.title"),
                IsCancelVisible = true,
                IsOkDefault = true
            });
            if (result != MessageBoxResult.OK)
            {
                return false;
            }

            Preferences.EnableLightwayTurbo = false;
            NotifyOfPropertyChange(nameof(LightwayTurboEnabled));
            return true;
        }
    }
}
