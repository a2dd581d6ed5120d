/*
 * Bump screen with DisableLightwayTurbo, KeepItOn, TryShow and Close actions, and an OnKeepItOn
 * event for listeners.
 */
using System;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3.Bumps
{
    public interface ILightwayTurboRetentionBumpViewModel : IScreen
    {
        void DisableLightwayTurbo();
        void KeepItOn();
        void TryShow();
        void Close();

        event EventHandler OnKeepItOn;
    }
}
