using System;

namespace BrabeZa.Utils.ShellTools
{
    /// <summary>
    /// What a finished command wrote and its exit code.
    /// </summary>
    public class ProcessOutput
    {
        public ProcessOutput(string stdOut, string stdErr, int exitCode)
        {
            StdOut = stdOut;
            StdErr = stdErr;
            ExitCode = exitCode;
        }

        public string StdOut { get; }
        public string StdErr { get; }
        public int ExitCode { get; }
    }

    /// <summary>
    /// A command ended with a non-zero exit code; Output holds what it wrote.
    /// </summary>
    public class ProcessFailedException : Exception
    {
        public ProcessFailedException(string message, ProcessOutput output) : base(message)
        {
            Output = output;
        }

        public ProcessOutput Output { get; }
    }
}
