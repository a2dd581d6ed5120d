/*
 * Sets up the panel shown when the account is connected from another computer. It exposes its two
 * buttons for the caller to wire up and applies the app-wide label fonts.
 */
using System.Windows.Forms;


namespace BrabeZa
{
    public partial class SimultaneousErrorPanel : GenericPanel
    {
        public Button BackButton { get { return _backToLocationsButton; } }
        public Button BuyNowButton { get { return _buyNowButton; } }

        public SimultaneousErrorPanel()
        {
            InitializeComponent();
            _headerLabel.Font = MainForm.Font17;
            _messageLabel1.Font = _messageLabel2.Font = MainForm.Font14;


            // Button fonts are rebuilt at the designer size multiplied by MainForm.FontCoeff,
            // keeping the same family and style.
            _backToLocationsButton.Font = new System.Drawing.Font(_backToLocationsButton.Font.FontFamily, _backToLocationsButton.Font.Size * MainForm.FontCoeff, _backToLocationsButton.Font.Style);
            _buyNowButton.Font = new System.Drawing.Font(_buyNowButton.Font.FontFamily, _buyNowButton.Font.Size * MainForm.FontCoeff, _buyNowButton.Font.Style);

        }

    }
}
