/*
 * A dialog asking the user to restart their browsers, with an OK button that closes it and a
 * "don't show again" checkbox. The constructor scales the fonts from MainForm. The checkbox is
 * shown only when the form is not being built for the first time and the warning is still enabled.
 * The first construction clears the first-start setting. Closing the form with the box ticked
 * turns the warning setting off.
 */
using System.Windows.Forms;

namespace BrabeZa
{
    public partial class SmartDnsWarningForm : Form
    {
        public SmartDnsWarningForm()
        {
            InitializeComponent();

            _messageLabel1.Font = _messageLabel2.Font = MainForm.Font12;
            _notShowAgain.Font = new System.Drawing.Font(_notShowAgain.Font.FontFamily, _notShowAgain.Font.Size * MainForm.FontCoeff, _notShowAgain.Font.Style);
            _okButton.Font = new System.Drawing.Font(_okButton.Font.FontFamily, _okButton.Font.Size * MainForm.FontCoeff, _okButton.Font.Style);

            _okButton.Click += (s, e) =>
            {
                Close();
            };
            Icon = MainForm.MainIcon;
            _notShowAgain.Visible = !Properties.Settings.Default.SmartDnsFirstStart && Properties.Settings.Default.SmartDnsWarningVisible;
            if (Properties.Settings.Default.SmartDnsFirstStart == false) return;
            Properties.Settings.Default.SmartDnsFirstStart = false;
            Properties.Settings.Default.Save();
        }

        void SmartDnsWarningForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!_notShowAgain.Checked)
                return;
            Properties.Settings.Default.SmartDnsWarningVisible = false;
            Properties.Settings.Default.Save();
        }
    }
}
