/*
 * Loads a native library from an x64 or x86 subfolder beside this assembly, chosen by process
 * bitness, and keeps its handle so FreeTokenLib can release it later.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace TokenLib
{
    public class LibraryLoader
    {
        private const string TokenLibName = "dalnelor_manager.dll";

        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        static extern bool FreeLibrary(IntPtr hModule);

        public IntPtr LibraryHandle { private set; get; }

        public void LoadTokenLib()
        {
            // A call made while a handle is already held returns early, so the library is not
            // loaded twice.
            if (IntPtr.Zero != LibraryHandle)
                return;

            // CodeBase is a URI, so LocalPath turns it into a plain file path.
            var assemblyPath = new Uri(typeof(LibraryLoader).Assembly.CodeBase).LocalPath;
            var directory = Path.GetDirectoryName(assemblyPath);
            if (String.IsNullOrWhiteSpace(directory))
                throw new FileNotFoundException("Could not find TokenLibFolder in " + assemblyPath, assemblyPath);

            var folder = Environment.Is64BitProcess ? "x64" : "x86";
            var tokenLibPath = Path.Combine(directory, folder, TokenLibName);
            if (!File.Exists(tokenLibPath))
                throw new FileNotFoundException("Could not find dalnelor_manager.dll", tokenLibPath);

            LibraryHandle = LoadLibrary(tokenLibPath);
            // LoadLibrary returns zero when loading fails.
            if (LibraryHandle == IntPtr.Zero)
                throw new FileLoadException("Could not load dalnelor_manager.dll", tokenLibPath);
        }
        public void FreeTokenLib()
        {
            if (IntPtr.Zero == LibraryHandle)
                return;

            FreeLibrary(LibraryHandle);
            // Clearing the handle lets LoadTokenLib load again and makes a second FreeTokenLib
            // call do nothing.
            LibraryHandle = IntPtr.Zero;
        }
    }
}
