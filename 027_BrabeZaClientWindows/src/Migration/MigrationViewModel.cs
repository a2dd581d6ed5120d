/*
 * Defines a Caliburn.Micro Screen subtype whose parameterless constructor sets nothing, so all
 * behavior comes from Screen.
 */
using System.Windows;
using Caliburn.Micro;
using Common.Logging;
using Timer = System.Timers.Timer;

namespace BrabeZa.Client.Windows.Migration
{
    public class MigrationViewModel : Screen
    {
        public MigrationViewModel()
        {
        }
    }
}
