/*
 * Forwards installer errors to the reporting service, tagging each one with the current bundle
 * action, or Unknown when none is set. Errors that carry an error code are wrapped in an exception
 * whose message is the code in hex, and they also get an error_code field. Other errors are
 * reported as their captured exception.
 */
using System;
using System.Collections.Generic;
using BrabeZa.Client.Setup.Bootstrapper.Model.Bundle;
using BrabeZa.Utils.Services.Reporting;

namespace BrabeZa.Client.Setup.Bootstrapper.Model.Errors
{
    public class BootstrapperReportingService : IBootstrapperReportingService
    {
        private readonly IReportingService _reportingService;
        private readonly IBundleStateService _stateService;

        public BootstrapperReportingService(IReportingService reportingService, IBundleStateService stateService)
        {
            this._reportingService = reportingService ?? throw new ArgumentNullException(nameof(reportingService));
            this._stateService = stateService ?? throw new ArgumentNullException(nameof(stateService));
        }

        public void ReportError(ErrorData errorData)
        {
            var additionalData = new Dictionary<string, string>
            {
                { "action", this._stateService.Action?.ToString() ?? "Unknown" },
            };

            if (errorData.Type == ErrorDataType.ErrorCode)
            {
                // The X format prints the int's two's-complement bits, so -1 becomes 0xFFFFFFFF;
                // the exception message below uses the same text.
                additionalData.Add("error_code", $"0x{errorData.Code:X}");
                this._reportingService.ReportError(new InstallerException(errorData.Code), additionalData);
            }
            else
            {
                this._reportingService.ReportError(errorData.Error, additionalData);
            }
        }

        // Extra wrapper class to help with Sentry reporting (error thrown is shown better)
        private class InstallerException : Exception
        {
            public InstallerException(int code) : base($"0x{code:X}")
            {
            }
        }
    }
}
