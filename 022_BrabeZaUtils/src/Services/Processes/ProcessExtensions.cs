/*
 * Launches a program in the session of the user logged on at the console by running a fixed chain
 * of Win32 calls. The console session id selects whose token is queried. That token is duplicated
 * as a primary token, which both the user's environment block and CreateProcessAsUser take. Each
 * step throws Win32Exception with the native error code when it fails, and the finally block
 * releases whatever handles and environment block were obtained up to that point. The new process
 * is not waited on: its handles are closed once it has been created.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BrabeZa.Utils.Services.Processes
{
    /// <summary>
    /// Starts a process in the session of the user at the console, from a service running as
    /// LocalSystem: the user's token is taken from the session, made primary, and the process is
    /// created with it and the user's environment.
    /// </summary>
    public static class ProcessExtensions
    {
        /// <summary>
        /// WTSGetActiveConsoleSessionId returns this value when no session is attached to the
        /// physical console.
        /// </summary>
        private const uint InvalidSessionId = 0xFFFFFFFF;
        /// <summary>
        /// Marks the environment block as Unicode, which is what CreateEnvironmentBlock produces;
        /// without this flag the block would be read as ANSI.
        /// </summary>
        private const int CreateUnicodeEnvironment = 0x00000400;
        private const int CreateNoWindow = 0x08000000;
        /// <summary>
        /// SECURITY_IMPERSONATION_LEVEL and TOKEN_TYPE values for DuplicateTokenEx; the copy must
        /// be a primary token because CreateProcessAsUser accepts only primary tokens.
        /// </summary>
        private const int SecurityImpersonation = 2;
        private const int TokenPrimary = 1;

        public static void StartProcessAsCurrentUser(string fileName, string arguments = null)
        {
            var sessionId = WTSGetActiveConsoleSessionId();
            if (sessionId == InvalidSessionId)
            {
                throw new InvalidOperationException("No user is logged on at the console");
            }

            // All three start at zero so the finally block can tell which of them were obtained
            // before a step threw.
            IntPtr impersonationToken = IntPtr.Zero, userToken = IntPtr.Zero, environment = IntPtr.Zero;
            // Zero-initialised, so if CreateProcessAsUser never succeeds both of its handles stay
            // zero and CloseIfOpen skips them.
            var processInfo = new ProcessInformation();
            try
            {
                // Requires the caller to hold the TCB privilege, as LocalSystem does; SetLastError
                // on the import is what lets GetLastWin32Error report the cause.
                if (!WTSQueryUserToken(sessionId, out impersonationToken))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "WTSQueryUserToken failed");
                }

                // A desired access of 0 requests the same access rights as the source token.
                if (!DuplicateTokenEx(impersonationToken, 0, IntPtr.Zero, SecurityImpersonation, TokenPrimary, out userToken))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "DuplicateTokenEx failed");
                }

                // With inherit set to false the block holds the user's own variables, not a copy
                // of this process's.
                if (!CreateEnvironmentBlock(out environment, userToken, false))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "CreateEnvironmentBlock failed");
                }

                // cb must equal the struct size or the call fails; lpDesktop places the program on
                // the interactive desktop of the session's window station.
                var startupInfo = new StartupInfo { cb = Marshal.SizeOf(typeof(StartupInfo)), lpDesktop = "winsta0\\default" };
                // The path is quoted so that a path with spaces stays one token. For example,
                // fileName C:\Program Files\app.exe with arguments -v gives "C:\Program
                // Files\app.exe" -v; null or empty arguments give only the quoted path.
                var commandLine = string.IsNullOrEmpty(arguments) ? $"\"{fileName}\"" : $"\"{fileName}\" {arguments}";

                // Handles are not inherited, and a null current directory gives the new process
                // the caller's current directory.
                if (!CreateProcessAsUser(userToken, fileName, commandLine, IntPtr.Zero, IntPtr.Zero, false,
                        CreateUnicodeEnvironment | CreateNoWindow, environment, null, ref startupInfo, out processInfo))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "CreateProcessAsUser failed");
                }
            }
            finally
            {
                // Runs after success and after any failed step; each release is skipped for values
                // that were never set.
                CloseIfOpen(impersonationToken);
                CloseIfOpen(userToken);
                // Closing the thread and process handles does not end the new process, but the
                // method then keeps no way to wait on it or read its exit code.
                CloseIfOpen(processInfo.hThread);
                CloseIfOpen(processInfo.hProcess);
                if (environment != IntPtr.Zero)
                {
                    DestroyEnvironmentBlock(environment);
                }
            }
        }

        private static void CloseIfOpen(IntPtr handle)
        {
            if (handle != IntPtr.Zero)
            {
                CloseHandle(handle);
            }
        }

        /// <summary>
        /// Field order and types follow the native STARTUPINFOW layout, and the strings marshal as
        /// Unicode pointers, so fields must not be reordered or retyped.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        /// <summary>
        /// Mirrors PROCESS_INFORMATION, which CreateProcessAsUser fills on success.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessInformation
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// This import has no SetLastError because failure is signalled only by the
        /// InvalidSessionId return value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool DuplicateTokenEx(IntPtr existingToken, uint desiredAccess, IntPtr tokenAttributes,
            int impersonationLevel, int tokenType, out IntPtr newToken);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool CreateEnvironmentBlock(out IntPtr environment, IntPtr token, bool inherit);

        [DllImport("userenv.dll", SetLastError = true)]
        private static extern bool DestroyEnvironmentBlock(IntPtr environment);

        /// <summary>
        /// CharSet.Unicode binds the W entry point, matching the Unicode StartupInfo and
        /// environment flag.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr token, string applicationName, string commandLine,
            IntPtr processAttributes, IntPtr threadAttributes, bool inheritHandles, int creationFlags, IntPtr environment,
            string currentDirectory, ref StartupInfo startupInfo, out ProcessInformation processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
