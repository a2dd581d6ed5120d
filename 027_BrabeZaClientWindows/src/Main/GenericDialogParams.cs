/*
 * Carries the settings for one generic dialog as plain properties, with the OK and Cancel labels
 * preset from the language resources so callers only override what differs.
 */
using BrabeZa.Client.Windows.Languages;

namespace BrabeZa.Client.Windows.Main
{
    public class GenericDialogParams
    {
        public GenericDialogParams()
        {
            OkText = LanguageHelper.ReadKey("dialog.ok.button_label");
            CancelText = LanguageHelper.ReadKey("dialog.cancel.button_label");
        }

        public double WindowHeight { get; set; }

        public string DialogId { get; set; }

        public string WindowTitleText { get; set; }

        public string OkText { get; set; }

        public bool IsOkDefault { get; set; }

        public string CancelText { get; set; }

        public bool IsCancelVisible { get; set; }

        public string MessageText { get; set; }

        /// <summary>
        /// Derived rather than stored: true only when MessageText is neither null nor empty, so
        /// clearing the text turns the flag off.
        /// </summary>
        public bool IsMessageVisible => !string.IsNullOrEmpty(this.MessageText);

        public string CaptionText { get; set; }

        /// <summary>
        /// Same rule as IsMessageVisible, applied to CaptionText.
        /// </summary>
        public bool IsCaptionVisible => !string.IsNullOrEmpty(this.CaptionText);

        public string DontShowAgainText { get; set; }

        public bool DontShowAgainValue { get; set; }

        public bool IsDontShowAgainVisible { get; set; }

        public bool IsDontShowAgainSaveOnCancel { get; set; }
    }
}
