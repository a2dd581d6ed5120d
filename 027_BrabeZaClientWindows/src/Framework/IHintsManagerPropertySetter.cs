/*
 * Contract for saving hint-shown flags and connection times; HintsManagerPropertySetter implements
 * it over the application settings.
 */
using System;

namespace BrabeZa.Client.Windows.Framework
{
    public interface IHintsManagerPropertySetter
    {
        void DisablePreConnectionHint();
        void DisablePostConnectionHint();
        void EnablePostConnectionHint();
        void DisableAllHints();
        void RecordConnectionTimeInfo(DateTime connectionStartTime);
        void ReactivateAllHints();
    }
}
