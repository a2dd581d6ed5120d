/*
 * Shared holder of the chosen bundle action, which is null until set, and of the bundle state.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Model.Bundle
{
    public class BundleStateService : IBundleStateService
    {
        public BundleAction? Action { get; set; }

        public BundleState State { get; set; } = new BundleState();
    }
}
