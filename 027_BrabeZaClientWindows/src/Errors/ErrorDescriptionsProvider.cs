/*
 * Maps application status values to user-facing short and long error texts, which are built once
 * in the constructor and only read afterwards. The constructor runs Init, which fills a private
 * dictionary through RegError and, for some statuses, copies an existing entry under another key.
 * IsStatusError and GetErrorForStatus both read that same dictionary, so a status counts as an
 * error exactly when it has an entry.
 */
using System.Collections.Generic;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.Errors
{
    public class ErrorDescriptionsProvider : IErrorDescriptionsProvider
    {
        public ErrorDescriptionsProvider()
        {
            // Init relies on infos already existing; field initializers run before the constructor
            // body, so the dictionary declared below is ready here.
            Init();
        }

        private void Init()
        {
            RegError(ApplicationStatus.LicenseRevokedError, "License Expired",
            @"Sorry, your license has expired. Please purchase a new license and enter the new activation code.

If you have any questions, please contact us.");

            RegError(ApplicationStatus.SubscriptionExpiredError, "Subscription Expired",
            @"Your subscription has expired but it's so easy to get connected again!"
            );

            RegError(ApplicationStatus.NetworkError,
                     "Check Your Connection",
                     @"We can’t connect you to the chosen location.

Quick fixes:
-Check wires aren’t loose or wifi is turned on.
-Check the internet connection is working."
                );
            // Both keys now point to the same ErrorInfo object. This line must follow the
            // NetworkError registration, because reading a missing key through the indexer throws
            // KeyNotFoundException.
            infos[ApplicationStatus.ConnectionSetupError] = infos[ApplicationStatus.NetworkError];


            RegError(ApplicationStatus.InternalError,
                     "Sorry, something went wrong",
                     @"We’ve hit an unexpected error. This is a bug in our application and we would like to fix it. We apologize for the trouble.
Please try the following:

  •  Restart BrabeZa
  •  Restart your computer
  •  Reinstall BrabeZa

Please also use the “Contact Us” button below to tell us that this happened to you. That will help us get this fixed sooner. Thank you."
                );

            // Unknown statuses share the internal-error text, and because Unknown is now a
            // registered key, IsStatusError reports it as an error.
            infos[ApplicationStatus.Unknown] = infos[ApplicationStatus.InternalError];


            RegError(ApplicationStatus.ConnectionError,
                "Connection Failed",
                @"Sorry, we were unable to connect to this location.
Please try the following:

  •  Check that your Internet connection is working
  •  Connect to another VPN location
  •  Switch to another protocol under Options

If you continue to encounter this error, please contact us and we’ll get this fixed."
                );

            RegError(ApplicationStatus.DuplicateLicenseUsedError,
                     "Connected to Another Computer",
                     @"You're already connected to BrabeZa from another computer sharing the same subscription.
To connect to BrabeZa on this computer, please disconnect the other computer from BrabeZa and try again.
If you’d like to use BrabeZa on more than one computer at the same time, please buy additional subscriptions."
                );

            RegError(ApplicationStatus.FraudsterError,
                     "Problem with Payment",
                     @"There's a Problem with your Account

We were unable to verify the billing information required to process the payment. All charges have been refunded.

We'll need to complete this verification with you in order to reactivate your account. To get your account re-instated, please send an email to support@helpdesk.example with your phone number (including country code) and the time of day during which you are available to speak with our billing team."
                );


            // The empty short description means callers get "" rather than null as this status's
            // title.
            RegError(ApplicationStatus.ActivationError,
                "", @"Sorry, we can’t verify this activation code. Please check and try again.");
        }

        private void RegError(ApplicationStatus err, string shortDescription, string longDescription)
        {
            // Indexer assignment overwrites any earlier entry for the same status, so registering
            // a status twice keeps the later text.
            infos[err] = new ErrorInfo(err, shortDescription, longDescription);
        }

        private readonly Dictionary<ApplicationStatus, ErrorInfo> infos = new Dictionary<ApplicationStatus, ErrorInfo>();

        public bool IsStatusError(ApplicationStatus status)
        {
            // Aliased statuses count too; for example, ConnectionSetupError returns true because
            // it was copied from NetworkError.
            return infos.ContainsKey(status);
        }

        public ErrorInfo GetErrorForStatus(ApplicationStatus status)
        {
            ErrorInfo result;
            // For a status with no entry, TryGetValue leaves result at null and that null is
            // returned, so callers must check for null or call IsStatusError first.
            infos.TryGetValue(status, out result);
            return result;
        }
    }

    /// <summary>
    /// Immutable pair of texts: the setters are private and only the constructor assigns them.
    /// </summary>
    public class ErrorInfo
    {
        public ErrorInfo(ApplicationStatus status, string shortDescription, string longDescription)
        {
            ShortDescription = shortDescription;
            LongDescription = longDescription;
        }

        public string ShortDescription { get; private set; }
        public string LongDescription { get; private set; }
    }
}
