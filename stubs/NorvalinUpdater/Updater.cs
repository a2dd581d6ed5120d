// Stand-in for the NORVALIN.Updater library (the product's updater, not served here): the types that
// BrabeZa.Common's ServiceBuilder.AddUpdater registers. Nothing here updates anything.
using System.Collections.Generic;

namespace NORVALIN.Updater
{
    public class UpdaterMarker
    {
    }
}

namespace NORVALIN.Updater.Configuration
{
    public class UpdaterConfiguration
    {
        public bool AutoUpdatesEnabled { get; set; }
    }
}

namespace NORVALIN.Updater.Interfaces
{
    public interface IUpdaterSettings
    {
    }
}

namespace NORVALIN.Updater.Helper
{
    public interface IApplicationHelper { }
    public class ApplicationHelper : IApplicationHelper { }
    public interface IProcessHelper { }
    public class ProcessHelper : IProcessHelper { }
    public interface IEnvironmentHelper { }
    public class EnvironmentHelper : IEnvironmentHelper { }
    public class UpdaterSettings : NORVALIN.Updater.Interfaces.IUpdaterSettings { }
}

namespace NORVALIN.Updater.Helper.Impersonation
{
    public interface IImpersonationHelper { }
    public class ImpersonationHelper : IImpersonationHelper { }
}

namespace NORVALIN.Updater.UpdaterStrategies.WyUpdate
{
    public interface IWyUpdater { }
    public class WyUpdater : IWyUpdater { }
}

namespace NORVALIN.Updater.UpdaterStrategies.WyUpdate.Configuration
{
    public interface IWyUpdateConfiguration { }
    public class WyUpdateConfiguration : IWyUpdateConfiguration { }
}

namespace NORVALIN.Updater.RestartManager
{
    public interface IProcessStore { }
    public class ProcessStore : IProcessStore { }
    public interface IApplicationRestartManager { }
    public class ApplicationRestartManager : IApplicationRestartManager { }
}

namespace NORVALIN.Updater.RestartManager.Configuration
{
    public class RestartConfigurationList : List<RestartConfiguration>
    {
    }

    public class RestartConfiguration
    {
        public string Path { get; set; }
    }
}
