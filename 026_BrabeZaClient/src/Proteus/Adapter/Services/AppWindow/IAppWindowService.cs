/*
 * Marks the app window or mouse as in use and returns a handle string;
 * ReleaseAppWindowFromUsedState takes that handle back together with the same HandleType.
 */
namespace BrabeZa.Client.Proteus.Adapter.Services.AppWindow
{
    public enum HandleType
    {
        Window = 0,
        Mouse = 1,
    }

    public interface IAppWindowService
    {
        string SetAppWindowToUsedState(HandleType type);
        void ReleaseAppWindowFromUsedState(string handle, HandleType type);
    }
}
