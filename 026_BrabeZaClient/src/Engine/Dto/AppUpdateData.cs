/*
 * Carries an update-enabled flag and appcast URL, using default JSON names.
 */
namespace BrabeZa.Client.Engine.Dto {
    public class AppUpdateData {
        public bool Enabled { get; set; }

        public string AppCastUrl { get; set; }
    }
}
