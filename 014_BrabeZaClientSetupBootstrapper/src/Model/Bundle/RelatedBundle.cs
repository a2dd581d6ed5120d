/*
 * Immutable record of a related bundle's version and the operation planned for it; both values are
 * set once, in the constructor.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class RelatedBundle
    {
        public RelatedBundle(Version version, RelatedOperation plannedOperation)
        {
            this.Version = version;
            this.PlannedOperation = plannedOperation;
        }

        public Version Version { get; }

        public RelatedOperation PlannedOperation { get; }
    }
}
