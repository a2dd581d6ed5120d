namespace BrabeZa.Common.Shared.IO {
    /// <summary>
    /// Where the UI program is installed.
    /// </summary>
    public interface IClientPathProvider {
        string GetExePath();
    }

    public class ClientPathProvider : IClientPathProvider {
        /// <summary>
        /// brabeza-ui\BrabeZa.exe in the install folder.
        /// </summary>
        public string GetExePath() {
            return new DiskFile(DiskArea.ProgramFiles, "brabeza-ui", "BrabeZa.exe").ToString();
        }
    }
}
