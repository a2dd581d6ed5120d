// Names that two imported namespaces both declare. The notification app means Common.Logging's logger
// (not Caliburn.Micro's) and the client's Windows-side browser (not the older engine copy).
global using ILog = global::Common.Logging.ILog;
global using LogManager = global::Common.Logging.LogManager;
global using IUserWebBrowser = BrabeZa.Client.Windows.Platform.Browsers.IUserWebBrowser;
