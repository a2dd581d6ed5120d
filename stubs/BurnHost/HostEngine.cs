// Stand-in for the WiX v3 Burn engine: the IBootstrapperEngine that BootstrapperCore's Engine wraps (bundle
// variables, FormatString, Log, Quit...) plus the engine thread that answers Detect/Plan/Apply by raising the
// application's detect, plan, cache and execute callbacks as the scenario describes, honouring the results the
// application returns (Cancel, Retry, Restart, Download...).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Newtonsoft.Json;

namespace BurnHost
{
    public class HostEngine : IBootstrapperEngine
    {
        private const int S_OK = 0;
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_MOREDATA = unchecked((int)0x800700EA);
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private const int UserExit = unchecked((int)0x80070642);

        private static readonly object ConsoleLock = new object();

        private readonly Scenario _scenario;
        private readonly string _scenarioDir;
        private readonly ConcurrentDictionary<string, string> _variables = new ConcurrentDictionary<string, string>(StringComparer.Ordinal);
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Dictionary<string, RequestState> _packagePlan = new Dictionary<string, RequestState>();
        private readonly Dictionary<string, RequestState> _bundlePlan = new Dictionary<string, RequestState>();
        private readonly Dictionary<string, string> _localSources = new Dictionary<string, string>();
        private LaunchAction _plannedAction;
        private int? _exitCode;

        /// <summary>
        /// "{ScenarioDir}" in a variable's value stands for the folder of the scenario file.
        /// </summary>
        public HostEngine(Scenario scenario, string scenarioDir)
        {
            _scenario = scenario;
            _scenarioDir = scenarioDir;
            foreach (var variable in scenario.Variables)
            {
                _variables[variable.Key] = variable.Value.Replace("{ScenarioDir}", scenarioDir);
            }
        }

        public IBootstrapperApplication Application { get; set; }

        public static Command ParseCommand(string commandLine)
        {
            var action = LaunchAction.Install;
            var display = Display.Full;
            foreach (var arg in (commandLine ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!arg.StartsWith("/") && !arg.StartsWith("-")) continue;
                // Only display and action switches are read here; Burn also honours switches such
                // as /norestart, /forcerestart and /log, which this stub skips, so the command's
                // restart field keeps its default.
                switch (arg.TrimStart('/', '-').ToLowerInvariant())
                {
                    case "q": case "quiet": case "s": case "silent": display = Display.None; break;
                    case "passive": display = Display.Passive; break;
                    case "embedded": display = Display.Embedded; break;
                    case "uninstall": action = LaunchAction.Uninstall; break;
                    case "repair": action = LaunchAction.Repair; break;
                    case "modify": action = LaunchAction.Modify; break;
                    case "layout": action = LaunchAction.Layout; break;
                }
            }

            object command = new Command();
            SetField(command, "action", action);
            SetField(command, "display", display);
            SetField(command, "wzCommandLine", commandLine ?? "");
            return (Command)command;
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(Command).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        public void Record(string line)
        {
            lock (ConsoleLock)
            {
                Console.WriteLine("HOST: " + line);
            }
        }

        /// <summary>
        /// The engine thread: runs what the application asked for until it quits.
        /// </summary>
        public int RunLoop(TimeSpan idleTimeout)
        {
            while (_exitCode == null)
            {
                if (!_queue.TryTake(out var step, idleTimeout))
                {
                    Record("Timeout: the application neither asked for anything nor quit");
                    return 1460;
                }
                step();
            }

            Application.OnShutdown();
            Record($"Exit 0x{_exitCode.Value:X8}");
            return _exitCode.Value;
        }

        // ---- Engine calls made by the application ----

        public void Detect(IntPtr hwndParent) { Record("Detect"); _queue.Add(DoDetect); }

        public void Plan(LaunchAction action) { Record($"Plan {action}"); _queue.Add(() => DoPlan(action)); }

        public void Apply(IntPtr hwndParent) { Record("Apply"); _queue.Add(DoApply); }

        public void Quit(int dwExitCode)
        {
            Record($"Quit 0x{dwExitCode:X8}");
            _exitCode = dwExitCode;
            _queue.Add(() => { });
        }

        /// <summary>
        /// Returns success without starting anything; Burn's Elevate launches the elevated engine
        /// process, which can show a UAC prompt and fail if the user declines it.
        /// </summary>
        public int Elevate(IntPtr hwndParent) { Record("Elevate"); return S_OK; }

        /// <summary>
        /// Does nothing in this stub; Burn closes the bundle's splash screen here.
        /// </summary>
        public void CloseSplashScreen() { }

        public void GetPackageCount(out int pcPackages) { pcPackages = _scenario.Packages.Count; }

        /// <summary>
        /// Writes to standard output; Burn writes these messages into the bundle's log file.
        /// </summary>
        public void Log(LogLevel level, string wzMessage)
        {
            lock (ConsoleLock)
            {
                Console.WriteLine($"LOG {level}: {wzMessage}");
            }
        }

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            pllValue = 0;
            if (!_variables.TryGetValue(wzVariable, out var value)) return E_NOTFOUND;
            return long.TryParse(value, out pllValue) ? S_OK : E_INVALIDARG;
        }

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!_variables.TryGetValue(wzVariable, out var value)) return E_NOTFOUND;
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length;
                return E_MOREDATA;
            }

            Marshal.Copy(value.ToCharArray(), 0, wzValue, value.Length);
            Marshal.WriteInt16(wzValue, value.Length * 2, 0);
            pcchValue = value.Length;
            return S_OK;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            pqwValue = 0;
            if (!_variables.TryGetValue(wzVariable, out var value)) return E_NOTFOUND;
            if (!Version.TryParse(value, out var version)) return E_INVALIDARG;
            pqwValue = PackVersion(version);
            return S_OK;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            _variables[wzVariable] = llValue.ToString();
            Record($"Set numeric {wzVariable} = {llValue}");
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            var value = wzValue == IntPtr.Zero ? null : Marshal.PtrToStringUni(wzValue);
            if (value == null) _variables.TryRemove(wzVariable, out _);
            else _variables[wzVariable] = value;
            Record($"Set string {wzVariable} = {value}");
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            _variables[wzVariable] = UnpackVersion(qwValue).ToString();
            Record($"Set version {wzVariable} = {_variables[wzVariable]}");
        }

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            // Only [Name] references made of word characters are replaced, in one pass, with
            // unknown names giving empty text; Burn's formatting also turns escapes such as [\[]
            // back into the bracket, which EscapeString below produces but this stub leaves as
            // they are.
            var formatted = Regex.Replace(wzIn ?? "", @"\[(\w+)\]", m => _variables.TryGetValue(m.Groups[1].Value, out var v) ? v : "");
            wzOut.Clear().Append(formatted);
            pcchOut = formatted.Length;
            return S_OK;
        }

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            var escaped = Regex.Replace(wzIn ?? "", @"[\[\]{}]", m => "[\\" + m.Value + "]");
            wzOut.Clear().Append(escaped);
            pcchOut = escaped.Length;
            return S_OK;
        }

        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            // Treats the whole condition as a single variable name that is true unless missing,
            // "0" or empty; Burn parses full condition expressions with comparisons and AND, OR
            // and NOT.
            pf = _variables.TryGetValue(wzCondition ?? "", out var value) && value != "0" && value != "";
        }

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath)
        {
            _localSources[wzPackageOrContainerId] = wzPath;
            Record($"SetLocalSource {wzPackageOrContainerId} {wzPayloadId} \"{wzPath}\"");
        }

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword)
        {
            // The URL is only logged and never stored, so caching never downloads; Burn uses it as
            // the package or container's download source.
            Record($"SetDownloadSource {wzPackageOrContainerId} {wzUrl}");
        }

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult)
        {
            Record($"SendEmbeddedError 0x{dwErrorCode:X8} {wzMessage}");
            pnResult = 0;
        }

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult)
        {
            Record($"SendEmbeddedProgress {dwProgressPercentage} {dwOverallProgressPercentage}");
            pnResult = 0;
        }

        /// <summary>
        /// Empty in this stub; Burn records the given update bundle source, size and hash.
        /// </summary>
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout)
        {
            // Only logged; Burn starts the approved executable, elevated, with these arguments.
            Record($"LaunchApprovedExe {wzApprovedExeForElevationId} {wzArguments}");
        }

        // ---- The engine's phases ----

        private void DoDetect()
        {
            var app = Application;
            var packages = _scenario.Packages;
            if (app.OnDetectBegin(_scenario.Installed, packages.Count) == Result.Cancel)
            {
                app.OnDetectComplete(UserExit);
                return;
            }

            foreach (var bundle in _scenario.RelatedBundles)
            {
                // Every related bundle is reported as an Upgrade relation, per-machine, with an
                // empty tag; Burn reports each bundle's actual relation type and scope.
                app.OnDetectRelatedBundle(bundle.Id, RelationType.Upgrade, "", true, PackVersion(Version.Parse(bundle.Version)), Parse<RelatedOperation>(bundle.Operation));
            }

            foreach (var package in packages)
            {
                app.OnDetectPackageBegin(package.Id);
                app.OnDetectPackageComplete(package.Id, S_OK, Parse<PackageState>(package.State));
            }

            app.OnDetectComplete(Scenario.ParseCode(_scenario.DetectStatus));
        }

        private void DoPlan(LaunchAction action)
        {
            var app = Application;
            _plannedAction = action;
            _packagePlan.Clear();
            _bundlePlan.Clear();
            var status = app.OnPlanBegin(_scenario.Packages.Count) == Result.Cancel ? UserExit : S_OK;

            foreach (var bundle in _scenario.RelatedBundles)
            {
                if (status != S_OK) break;
                var state = action != LaunchAction.Uninstall && bundle.Operation == "MajorUpgrade" ? RequestState.Absent : RequestState.None;
                var result = app.OnPlanRelatedBundle(bundle.Id, ref state);
                Record($"PlanRelatedBundle {bundle.Id} -> {state} ({result})");
                if (result == Result.Cancel) status = UserExit;
                _bundlePlan[bundle.Id] = state;
            }

            foreach (var package in _scenario.Packages)
            {
                if (status != S_OK) break;
                var state = action == LaunchAction.Uninstall ? RequestState.Absent
                    : action == LaunchAction.Repair ? RequestState.Repair
                    : action == LaunchAction.Install ? RequestState.Present
                    : RequestState.None;
                var result = app.OnPlanPackageBegin(package.Id, ref state);
                Record($"PlanPackageBegin {package.Id} -> {state} ({result})");
                if (result == Result.Cancel)
                {
                    status = UserExit;
                    break;
                }

                _packagePlan[package.Id] = state;
                var current = Parse<PackageState>(package.State);
                app.OnPlanPackageComplete(package.Id, S_OK, current, state, ExecuteAction(current, state), ActionState.None);
            }

            app.OnPlanComplete(status);
        }

        private static ActionState ExecuteAction(PackageState current, RequestState requested)
        {
            switch (requested)
            {
                case RequestState.Present: return current == PackageState.Present ? ActionState.None : ActionState.Install;
                case RequestState.Repair: return ActionState.Repair;
                case RequestState.Absent: return current == PackageState.Present ? ActionState.Uninstall : ActionState.None;
                default: return ActionState.None;
            }
        }

        private void DoApply()
        {
            var app = Application;
            var hr = app.OnApplyBegin() == Result.Cancel ? UserExit : S_OK;
            var restart = ApplyRestart.None;
            var toExecute = _scenario.Packages.Where(p => _packagePlan.TryGetValue(p.Id, out var s) && s != RequestState.None).ToList();
            if (_plannedAction == LaunchAction.Uninstall) toExecute.Reverse();

            app.OnApplyPhaseCount(2);

            if (hr == S_OK) hr = Cache(toExecute.Where(p => _packagePlan[p.Id] != RequestState.Absent).ToList());

            if (hr == S_OK)
            {
                if (app.OnExecuteBegin(toExecute.Count) == Result.Cancel) hr = UserExit;
                for (var i = 0; i < toExecute.Count && hr == S_OK; i++)
                {
                    hr = Execute(toExecute[i], (i + 1) * 100 / toExecute.Count, ref restart);
                }

                foreach (var bundle in _scenario.RelatedBundles.Where(b => hr == S_OK && _bundlePlan.TryGetValue(b.Id, out var s) && s == RequestState.Absent))
                {
                    app.OnExecutePackageBegin(bundle.Id, true);
                    Record($"Removed related bundle {bundle.Id} {bundle.Version}");
                    app.OnExecutePackageComplete(bundle.Id, S_OK, ApplyRestart.None, (int)Result.None);
                }

                app.OnExecuteComplete(hr);
            }

            if (_plannedAction == LaunchAction.Uninstall)
            {
                app.OnUnregisterBegin();
                app.OnUnregisterComplete(S_OK);
            }
            else
            {
                app.OnRegisterBegin();
                app.OnRegisterComplete(S_OK);
            }

            var result = app.OnApplyComplete(hr, restart);
            Record($"ApplyComplete 0x{hr:X8} {restart} -> {result}");
            if (result == Result.Restart)
            {
                // Only logged; when the application answers Restart, Burn itself restarts the
                // machine.
                Record("Restart: the engine restarts the machine and resumes the bundle");
            }
        }

        private int Cache(List<ScenarioPackage> packages)
        {
            var app = Application;
            var hr = app.OnCacheBegin() == Result.Cancel ? UserExit : S_OK;
            for (var i = 0; i < packages.Count && hr == S_OK; i++)
            {
                var package = packages[i];
                app.OnCachePackageBegin(package.Id, 1, 1000);
                app.OnCacheAcquireBegin(package.Id, package.Id, CacheOperation.Copy, package.LocalSource ?? "");

                for (var attempt = 0; attempt <= _scenario.MaxRetries; attempt++)
                {
                    var local = _localSources.TryGetValue(package.Id, out var source) ? source : Path.Combine(_scenarioDir, package.LocalSource ?? Path.Combine("setup", package.Id));
                    var resolved = app.OnResolveSource(package.Id, package.Id, local, package.DownloadSource ?? "");
                    Record($"ResolveSource {package.Id} \"{local}\" -> {resolved}");
                    if (resolved == Result.Cancel) hr = UserExit;
                    if (resolved != Result.Retry) break;
                }

                if (hr == S_OK && app.OnCacheAcquireProgress(package.Id, package.Id, 1000, 1000, (i + 1) * 100 / packages.Count) == Result.Cancel)
                {
                    hr = UserExit;
                }

                // The status comes from the scenario's CacheStatus; no file is copied or
                // hash-checked, unlike Burn, which copies the payload into its package cache and
                // verifies it.
                var status = hr != S_OK ? hr : Scenario.ParseCode(package.CacheStatus);
                for (var attempt = 0; attempt <= _scenario.MaxRetries; attempt++)
                {
                    var result = app.OnCacheAcquireComplete(package.Id, package.Id, status, (int)Result.None);
                    Record($"CacheAcquireComplete {package.Id} 0x{status:X8} -> {result}");
                    if (result != Result.Retry || status == S_OK) break;
                }

                hr = status;
                app.OnCachePackageComplete(package.Id, status, (int)Result.None);
            }

            app.OnCacheComplete(hr);
            return hr;
        }

        private int Execute(ScenarioPackage package, int overall, ref ApplyRestart restart)
        {
            var app = Application;
            if (app.OnExecutePackageBegin(package.Id, true) == Result.Cancel) return UserExit;

            for (var attempt = 0; ; attempt++)
            {
                var code = Scenario.ParseCode(package.ExitCodes[Math.Min(attempt, package.ExitCodes.Count - 1)]);
                if (app.OnExecuteProgress(package.Id, 50, overall / 2) == Result.Cancel) code = UserExit;
                if (code != UserExit && app.OnProgress(50, overall / 2) == Result.Cancel) code = UserExit;

                foreach (var message in package.MsiMessages)
                {
                    if (code == UserExit) break;
                    var data = message.Data.ToList();
                    if (message.Payload != null) data.Add(JsonConvert.SerializeObject(message.Payload));
                    var answer = app.OnExecuteMsiMessage(package.Id, Parse<InstallMessage>(message.Type), 0, message.Message, data.Count, data.ToArray(), (int)Result.None);
                    Record($"ExecuteMsiMessage {package.Id} {message.Type} [{string.Join(", ", data)}] -> {answer}");
                    // Windows Installer ends the package with ERROR_INSTALL_USEREXIT when a message is
                    // answered Abort or Cancel.
                    if (answer == Result.Abort || answer == Result.Cancel) code = UserExit;
                }

                if (code == S_OK) app.OnExecuteProgress(package.Id, 100, overall);
                var packageRestart = code == S_OK ? Parse<ApplyRestart>(package.Restart) : ApplyRestart.None;
                var result = app.OnExecutePackageComplete(package.Id, code, packageRestart, (int)Result.None);
                Record($"ExecutePackageComplete {package.Id} 0x{code:X8} {packageRestart} -> {result}");

                if (result == Result.Retry && code != S_OK && attempt < _scenario.MaxRetries) continue;
                if (result == Result.Restart) restart = ApplyRestart.RestartInitiated;
                else if (packageRestart != ApplyRestart.None && restart == ApplyRestart.None) restart = packageRestart;
                return result == Result.Ignore ? S_OK : code;
            }
        }

        private static T Parse<T>(string name) where T : struct
        {
            return (T)Enum.Parse(typeof(T), name, true);
        }

        private static long PackVersion(Version v)
        {
            return ((long)Math.Max(v.Major, 0) << 48) | ((long)Math.Max(v.Minor, 0) << 32) | ((long)Math.Max(v.Build, 0) << 16) | (long)Math.Max(v.Revision, 0);
        }

        private static Version UnpackVersion(long value)
        {
            return new Version((int)((value >> 48) & 0xFFFF), (int)((value >> 32) & 0xFFFF), (int)((value >> 16) & 0xFFFF), (int)(value & 0xFFFF));
        }
    }
}
