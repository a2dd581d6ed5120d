/*
 * Gives each network-helper test a private root folder and an environment dictionary. The
 * dictionary points adapter state, the Mono registry and TEMP under that root and puts the stub
 * network tools first on PATH. The dictionary is applied only to child processes launched by
 * Start, so the test process's own environment is untouched. Tests seed state with SetAdapters or
 * WriteState, run programs with Run or Tool, and read results back through State and NameServer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace BrabeZa.NetworkHelpers.Tests
{
    /// <summary>
    /// One test's machine: its own adapter state, registry and TEMP, with the netsh/ipconfig/powershell/route
    /// stand-ins on PATH. Programs run under Mono in separate processes, as their caller starts them.
    /// </summary>
    public sealed class Machine : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "nh-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Copied into each child's environment in Start and never set on this process.
        /// </summary>
        public readonly Dictionary<string, string> Env = new Dictionary<string, string>();

        public Machine()
        {
            var repo = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary folder until the stub tools folder appears. The '/'
            // trim here and the ':' separator below assume a Unix path layout.
            while (!Directory.Exists(Path.Combine(repo, "stubs", "WinNetTools", "path")))
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            Directory.CreateDirectory(Path.Combine(Root, "tmp"));
            Env["BRABEZA_NETSTATE_DIR"] = Path.Combine(Root, "netstate");
            Env["MONO_REGISTRY_PATH"] = Path.Combine(Root, "registry");
            Env["TMPDIR"] = Path.Combine(Root, "tmp");
            Env["PATH"] = Path.Combine(repo, "stubs", "WinNetTools", "path") + ":" + Environment.GetEnvironmentVariable("PATH");
        }

        public void SetAdapters(params object[] adapters)
        {
            Directory.CreateDirectory(Env["BRABEZA_NETSTATE_DIR"]);
            // Stored as an object with a single Adapters array, which is the shape State reads
            // back.
            File.WriteAllText(Path.Combine(Env["BRABEZA_NETSTATE_DIR"], "adapters.json"), JsonConvert.SerializeObject(new { Adapters = adapters }));
        }

        public void WriteState(string file, object value)
        {
            Directory.CreateDirectory(Env["BRABEZA_NETSTATE_DIR"]);
            File.WriteAllText(Path.Combine(Env["BRABEZA_NETSTATE_DIR"], file), JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Parsed afresh on every access, so it reflects whatever the last program wrote.
        /// </summary>
        public dynamic State => JsonConvert.DeserializeObject(File.ReadAllText(Path.Combine(Env["BRABEZA_NETSTATE_DIR"], "adapters.json")));

        /// <summary>The static DNS list Windows keeps in Tcpip\Parameters\Interfaces\{id}\NameServer (Mono's registry files).</summary>
        public string NameServer(string settingId)
        {
            // Mono keeps each registry key as a folder holding a values.xml file, and the
            // interface id is lowercased to match the folder name. Returns null if the file or its
            // NameServer value is missing.
            var file = Path.Combine(Env["MONO_REGISTRY_PATH"], "LocalMachine", "system", "currentcontrolset", "services", "tcpip", "parameters", "interfaces", settingId.ToLowerInvariant(), "values.xml");
            return File.Exists(file)
                ? XDocument.Load(file).Descendants("value").Where(v => (string)v.Attribute("name") == "NameServer").Select(v => v.Value).FirstOrDefault()
                : null;
        }

        public Process Start(string program, params string[] args)
        {
            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program);
            // Programs run through the mono launcher, with each argument wrapped in double quotes
            // so that spaces survive.
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            foreach (var e in Env)
                startInfo.EnvironmentVariables[e.Key] = e.Value;
            return Process.Start(startInfo);
        }

        /// <summary>Runs a program to its end; returns its exit code as the caller sees it (signed) and its output.</summary>
        public (int Code, string Out) Run(string program, params string[] args)
        {
            using (var p = Start(program, args))
            {
                // Closing stdin gives a program that reads input an immediate end of file instead
                // of a hang.
                p.StandardInput.Close();
                // Stderr is drained asynchronously while stdout is read, so neither pipe can fill
                // up and block the child.
                var err = p.StandardError.ReadToEndAsync();
                var output = p.StandardOutput.ReadToEnd();
                // Throws TimeoutException if the program has not exited after sixty seconds.
                Assert(p.WaitForExit(60000), "timed out: " + program + " " + string.Join(" ", args));
                // The sbyte cast turns the low byte of the exit code into a signed value, so an
                // exit status of 255 comes back as -1. Stderr text is appended after stdout.
                return ((sbyte)p.ExitCode, output + err.Result);
            }
        }

        public (int Code, string Out) Tool(string tool, params string[] args)
        {
            // Runs WinNetTools.exe with the tool name as its first argument.
            return Run("WinNetTools.exe", new[] { tool }.Concat(args).ToArray());
        }

        static void Assert(bool condition, string message)
        {
            if (!condition) throw new TimeoutException(message);
        }

        public void Dispose()
        {
            // Cleanup errors such as files still in use are ignored.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
