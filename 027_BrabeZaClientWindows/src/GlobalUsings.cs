// Names that two imported namespaces both declare. The client means Common.Logging's logger (not
// Caliburn.Micro's), its own Windows-side browser (not the older engine copy in BrabeZa.Client) and the
// engine's ISyncContext (clock and schedulers, not BrabeZa.Common.Shared.Threading's task scheduler).
global using ILog = global::Common.Logging.ILog;
global using LogManager = global::Common.Logging.LogManager;
global using IUserWebBrowser = BrabeZa.Client.Windows.Platform.Browsers.IUserWebBrowser;
global using ISyncContext = BrabeZa.Client.Engine.ISyncContext;
