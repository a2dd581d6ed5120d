/*
 * Sets up the expired-subscription panel. It exposes the buy and activation-code buttons for the
 * caller to handle and applies the shared header and message fonts.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    public partial class SubscriptionExpiredPanel : GenericPanel
    {
        /// <summary>
        /// The 'new' modifier hides an inherited BuyNewButton, so code holding this panel as a
        /// GenericPanel reaches the base member, not this button.
        /// </summary>
        public new Button BuyNewButton { get { return _buyNewSubscriptionButton; } }
        public Button EnterCodeButton { get { return _enterActivationCodeButton; } }

        public SubscriptionExpiredPanel()
        {
            InitializeComponent();
            _headerLabel.Font = MainForm.Font17;
            _messageLabel1.Font = _messageLabel2.Font = MainForm.Font14;

            // Both button fonts are scaled by MainForm.FontCoeff from their designer size, keeping
            // the same family and style.
            _buyNewSubscriptionButton.Font = new System.Drawing.Font(_buyNewSubscriptionButton.Font.FontFamily, _buyNewSubscriptionButton.Font.Size * MainForm.FontCoeff, _buyNewSubscriptionButton.Font.Style);
            _enterActivationCodeButton.Font = new System.Drawing.Font(_enterActivationCodeButton.Font.FontFamily, _enterActivationCodeButton.Font.Size * MainForm.FontCoeff, _enterActivationCodeButton.Font.Style);

        }
    }
}
