/*
 * File names of the images that notification messages use: the default app logo and twelve hero
 * images, all twelve of which are also gathered in HeroImages.
 */
using System.Collections.Generic;

namespace BrabeZa.Client.Windows.Notification.App.Messages
{
    public static class NotificationImageConstants
    {
        public const string DefaultBrabeZaLogo = "brabeza.png";
        public const string HeroFreeTrialExpired = "hero-free-trial-expired.png";
        public const string HeroFreeTrialFourteenDaysAfterExpired = "hero-free-trial-fourteen-days-after-expired.png";
        public const string HeroFreeTrialHasntConnectedYet = "hero-free-trial-hasnt-connected-yet.png";
        public const string HeroFreeTrialOneDayAfterStarted = "hero-free-trial-one-day-after-started.png";
        public const string HeroFreeTrialExpiresIn24Hours = "hero-free-trial-expires-in-24 hours.png";
        public const string HeroFreeTrialSevenDaysAfterExpired = "hero-free-trial-seven-days-after-expired.png";
        public const string HeroFreeTrialTwoDaysAfterExpired = "hero-free-trial-two-days-after-expired.png";
        public const string HeroSecureNetwork = "hero-secure-network.png";
        public const string HeroUnsecureNetwork = "hero-unsecure-network.png";
        public const string HeroPasswordManager = "hero-password-manager.png";
        public const string HeroSubscriptionExpired = "hero-subscription-expired.png";
        public const string HeroSubscriptionExpiringSoon = "hero-subscription-expring-soon.png";

        /// <summary>
        /// List of allowed hero image names. The Braze executer keeps a card's "hero" extra only if
        /// it equals one of these exactly; otherwise the message gets no hero image. A new hero
        /// constant must be added here as well before cards can use it. The match is case
        /// sensitive, so "Hero-Secure-Network.png" would not match.
        /// </summary>
        public static List<string> HeroImages = new()
        {
            HeroFreeTrialExpired,
            HeroFreeTrialFourteenDaysAfterExpired,
            HeroFreeTrialHasntConnectedYet,
            HeroFreeTrialOneDayAfterStarted,
            HeroFreeTrialExpiresIn24Hours,
            HeroFreeTrialSevenDaysAfterExpired,
            HeroFreeTrialTwoDaysAfterExpired,
            HeroSecureNetwork,
            HeroUnsecureNetwork,
            HeroPasswordManager,
            HeroSubscriptionExpired,
            HeroSubscriptionExpiringSoon,
        };
    }
}
