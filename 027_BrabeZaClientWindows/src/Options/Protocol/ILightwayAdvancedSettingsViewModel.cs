/*
 * Advanced protocol settings screen that edits Preferences and a cipher choice. It has save and
 * cancel actions and a settable flag recording that the options window was cancelled.
 */
using BrabeZa.Client.Windows.Framework.Windows;
using Caliburn.Micro;
using BrabeZa.Client.Engine.Dto;

namespace BrabeZa.Client.Windows.Options.Protocol
{
    public interface ILightwayAdvancedSettingsViewModel : IScreen, IDetectActiveWindow
    {
        Engine.Preferences Preferences { get; set; }
        LightwayCipher LightwayCipher { get; set; }
        bool IsOptionsWindowCancelled { get; set; }
        void SaveSettings();
        void CancelOptions();
    }
}
