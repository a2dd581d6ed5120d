/*
 * Describes whether app updating is on and, when it is, holds the appcast address; one shared
 * instance stands for the off state.
 */
using System;

namespace BrabeZa.Client.EngineProxy.Services.Update
{
    public class AppUpdate
    {
        public static readonly AppUpdate Disabled = new AppUpdate();

        private AppUpdate()
        {
            Enabled = false;
        }

        public AppUpdate(Uri appcastUrl)
        {
            Enabled = true;
            AppcastUrl = appcastUrl ?? throw new ArgumentNullException(nameof(appcastUrl));
        }

        public bool Enabled { get; }

        public Uri AppcastUrl { get; }

        public override string ToString()
        {
            // Reference equality works here because the private constructor makes Disabled the
            // only instance without an address.
            return Equals(Disabled) 
                ? "Disabled" 
                : AppcastUrl.OriginalString;
        }
    }
}
