// Stand-in for the Windows Installer API of Microsoft.Deployment.WindowsInstaller (DTF): msi.dll can't be had
// here. The installed products are kept in a table file, one product a line: "<UpgradeCode> <ProductCode>".
// The file is the one named by MSI_PRODUCT_TABLE, else msi-products.txt in the temporary folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Deployment.WindowsInstaller
{
    [Flags]
    public enum UserContexts { None = 0, UserManaged = 1, UserUnmanaged = 2, Machine = 4, All = 7 }

    [Flags]
    public enum InstallUIOptions { NoChange = 0, Default = 1, Silent = 2, Basic = 3, Reduced = 4, Full = 5 }

    [Flags]
    public enum InstallLogModes { None = 0, Verbose = 0x1000 }

    public enum InstallState { Unknown = -1, Absent = 2, Local = 3, Default = 5 }

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message) { }
    }

    public class ProductInstallation
    {
        private ProductInstallation(string productCode) { ProductCode = productCode; }

        public string ProductCode { get; }

        public static IEnumerable<ProductInstallation> GetRelatedProducts(string upgradeCode)
        {
            CheckGuid(upgradeCode);
            // Lazy, as the real enumeration is: a fault shows when the caller iterates.
            foreach (var row in ProductTable.Read())
                if (string.Equals(row[0], upgradeCode, StringComparison.OrdinalIgnoreCase))
                    yield return new ProductInstallation(row[1]);
        }

        public static IEnumerable<ProductInstallation> GetProducts(string productCode, string userSid, UserContexts context)
        {
            CheckGuid(productCode);
            // userSid and context are ignored, so every row with this product code matches; DTF's
            // GetProducts searches only the given user and install contexts.
            foreach (var row in ProductTable.Read())
                if (string.Equals(row[1], productCode, StringComparison.OrdinalIgnoreCase))
                    yield return new ProductInstallation(row[1]);
        }

        private static void CheckGuid(string code)
        {
            if (code == null || code.Length != 38 || !Guid.TryParse(code, out _))
                throw new InstallerException("The parameter is incorrect: " + code);
        }
    }

    public static class Installer
    {
        private static InstallUIOptions _uiOptions = InstallUIOptions.Default;
        private static string _logFile;

        public static InstallUIOptions SetInternalUI(InstallUIOptions uiOptions)
        {
            var previous = _uiOptions;
            _uiOptions = uiOptions;
            return previous;
        }

        /// <summary>
        /// logModes is ignored. Only the stub's own ConfigureProduct lines are written, where
        /// Windows Installer logs the modes that were asked for.
        /// </summary>
        public static void EnableLog(InstallLogModes logModes, string logFile) { _logFile = logFile; }

        public static void ConfigureProduct(string productCode, int installLevel, InstallState installState, string commandLine)
        {
            var rows = ProductTable.Read();
            if (!rows.Any(r => string.Equals(r[1], productCode, StringComparison.OrdinalIgnoreCase)))
                throw new InstallerException("This action is only valid for products that are currently installed: " + productCode);
            // Any state other than Absent leaves the table as it is and installs or repairs
            // nothing; only the log line is written.
            if (installState == InstallState.Absent)
                ProductTable.Write(rows.Where(r => !string.Equals(r[1], productCode, StringComparison.OrdinalIgnoreCase)));
            Log(string.Format("ConfigureProduct {0} level {1} state {2} \"{3}\"", productCode, installLevel, installState, commandLine));
        }

        private static void Log(string line)
        {
            if (_logFile == null) return;
            try { File.AppendAllText(_logFile, line + Environment.NewLine); } catch (IOException) { }
        }
    }

    internal static class ProductTable
    {
        private static string Path =>
            Environment.GetEnvironmentVariable("MSI_PRODUCT_TABLE") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "msi-products.txt");

        public static List<string[]> Read() =>
            File.Exists(Path)
                ? File.ReadAllLines(Path).Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Length >= 2).ToList()
                : new List<string[]>();

        public static void Write(IEnumerable<string[]> rows) => File.WriteAllLines(Path, rows.Select(r => string.Join(" ", r)));
    }
}
