/*
 * Pairs the reply for the MSI engine with an optional bundle-level action.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BrabeZa.Client.Setup.Bootstrapper.Model.Errors;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.MsiMessages
{
    public class MsiMessageResult
    {
        /// <summary>
        /// NoMessage and NoAction hold equal values but are separate instances. Applier compares by
        /// reference, so only NoMessage is skipped.
        /// </summary>
        public static readonly MsiMessageResult NoMessage = new MsiMessageResult(Result.None);
        public static readonly MsiMessageResult NoAction = new MsiMessageResult(Result.None);

        public Result MsiResult { get; }

        public ErrorAction? BundleResult { get; }

        public MsiMessageResult(Result msiResult, ErrorAction? bundleResult = null)
        {
            this.MsiResult = msiResult;
            this.BundleResult = bundleResult;
        }
    }
}
