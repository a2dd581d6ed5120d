using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using BrabeZa.Utils.ShellTools;

namespace BrabeZa.EngineUtils
{
	/// <summary>
	/// Runs a console program to its end and returns what it printed; a non-zero exit code throws
	/// ProcessFailedException carrying that output.
	/// </summary>
	public static class ShellTools
	{
		public static ProcessOutput Run(string exe, string args)
		{
			var startInfo = new ProcessStartInfo(exe, args)
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			using (var process = Process.Start(startInfo))
			{
				// Stderr is read on another thread so neither pipe can fill up and block the child.
				var stdErr = process.StandardError.ReadToEndAsync();
				var stdOut = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				var output = new ProcessOutput(stdOut, stdErr.Result, process.ExitCode);
				if (process.ExitCode != 0)
				{
					throw new ProcessFailedException($"{exe} {args} exited with code {process.ExitCode}: {stdOut}{output.StdErr}", output);
				}
				return output;
			}
		}

		public static ProcessOutput RunNetsh(string args)
		{
			return Run(Path.Combine(Environment.SystemDirectory, "netsh.exe"), args);
		}

		/// <summary>
		/// The script goes base64-encoded (UTF-16LE), so its quotes need no escaping on the command line.
		/// </summary>
		public static ProcessOutput RunPs(string script)
		{
			return Run("powershell.exe", "-NoProfile -NonInteractive -EncodedCommand " + Convert.ToBase64String(Encoding.Unicode.GetBytes(script)));
		}
	}
}
