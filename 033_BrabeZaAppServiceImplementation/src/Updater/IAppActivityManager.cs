using BrabeZa.AppService.Grpc;

namespace BrabeZa.AppService.Implementation.Updater
{
    /// <summary>
    /// Blocks updates while any handle is held. Each Set must be matched by a Release with the same
    /// handle.
    /// </summary>
    public interface IAppActivityManager
    {
        /// <summary>
        /// Blocks from updating until ReleaseAppWindowFromUsedState is called.
        /// </summary>
        /// <returns>Handle given from this call - unique ID FROM APP SERVICE LAYER for this type - AS YOU PASS IT WHEN CALLING ReleaseAppWindowFromUsedState</returns>
        string SetAppWindowToUsedState(HandleType type);

        /// <summary>
        /// Will allow updates if no longer used.
        /// </summary>
        /// <param name="handle">The handle received when calling SetAppWindowToUsedState</param>
        void ReleaseAppWindowFromUsedState(UsedHandle handle);
    }
}
