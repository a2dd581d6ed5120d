/*
 * Data holder with an update Enabled flag and an AppCastUrl string.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class AppUpdateData
    {
        public bool Enabled { get; set; }

        public string AppCastUrl { get; set; }
    }
}
