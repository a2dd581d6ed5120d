/*
 * Pairs an error with the action chosen for it; Applier compares Data.Code to avoid handling the
 * same failure twice.
 */
namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public class BundleError
    {
        public BundleError(ErrorData data, ErrorAction action)
        {
            this.Data = data;
            this.Action = action;
        }

        public ErrorData Data { get; }

        public ErrorAction Action { get; }
    }
}
