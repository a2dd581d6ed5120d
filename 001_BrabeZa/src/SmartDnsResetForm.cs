/*
 * A warning dialog with one fixed message and an OK button that closes it. The constructor
 * replaces the designer fonts with MainForm's shared or scaled fonts and uses MainForm's icon.
 */
using System.Windows.Forms;
namespace BrabeZa
{
    public partial class SmartDnsResetForm : Form
    {
        public SmartDnsResetForm()
        {
            InitializeComponent();

            _messageLabel1.Font = MainForm.Font12;
            _okButton.Font = new System.Drawing.Font(_okButton.Font.FontFamily, _okButton.Font.Size * MainForm.FontCoeff, _okButton.Font.Style);

            _okButton.Click += (s, e) =>
            {
                Close();
            };
            Icon = MainForm.MainIcon;
        }
 
    }
}
