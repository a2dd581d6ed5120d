// Added for the build: the four cards of the verification dialog and the network error card of
// the connection error view, whose files are missing, written from their callers in the style of
// ConfigDownloadPanel and DefaultErrorMessage.
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// Card for entering the activation code.
    /// </summary>
    public class ActivationPanel : GenericPanel
    {
        private CustomLabel _header;
        private TextBox _codeTextBox;
        private CustomButton _backButton;
        private CustomButton _nextButton;

        public ActivationPanel()
        {
            InitializeComponent();
            _header.Font = MainForm.Font12;
        }

        public CustomButton BackButton { get { return _backButton; } }
        public CustomButton NextButton { get { return _nextButton; } }
        public TextBox TextControl { get { return _codeTextBox; } }

        public string ActivationCode
        {
            get { return _codeTextBox.Text; }
            set { _codeTextBox.Text = value; }
        }

        private void InitializeComponent()
        {
            _header = new CustomLabel();
            _codeTextBox = new TextBox();
            _backButton = new CustomButton();
            _nextButton = new CustomButton();
            SuspendLayout();
            _header.AutoSize = true;
            _header.EnableShadow = false;
            _header.ForeColor = Color.FromArgb(32, 32, 32);
            _header.Location = new Point(40, 10);
            _header.Name = "_header";
            _header.Text = "Please enter your activation code:";
            _codeTextBox.Location = new Point(40, 45);
            _codeTextBox.Name = "_codeTextBox";
            _codeTextBox.Size = new Size(303, 24);
            _codeTextBox.TabIndex = 0;
            _backButton.BackColor = Color.Transparent;
            _backButton.ButtonType = CustomButton.BtnType.MediumGray;
            _backButton.ForeColor = Color.White;
            _backButton.Location = new Point(40, 95);
            _backButton.Name = "_backButton";
            _backButton.Size = new Size(110, 32);
            _backButton.TabIndex = 2;
            _backButton.Text = "Back";
            _nextButton.BackColor = Color.Transparent;
            _nextButton.ButtonType = CustomButton.BtnType.MediumGreen;
            _nextButton.ForeColor = Color.White;
            _nextButton.Location = new Point(233, 95);
            _nextButton.Name = "_nextButton";
            _nextButton.Size = new Size(110, 32);
            _nextButton.TabIndex = 1;
            _nextButton.Text = "Next";
            Controls.Add(_header);
            Controls.Add(_codeTextBox);
            Controls.Add(_backButton);
            Controls.Add(_nextButton);
            Name = "ActivationPanel";
            Size = new Size(383, 150);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Card shown after a successful activation.
    /// </summary>
    public class ActivationSuccessPanel : GenericPanel
    {
        private CustomLabel _header;
        private CustomButton _okButton;

        public ActivationSuccessPanel()
        {
            InitializeComponent();
            _header.Font = MainForm.Font12;
        }

        public CustomButton OkButton { get { return _okButton; } }

        private void InitializeComponent()
        {
            _header = new CustomLabel();
            _okButton = new CustomButton();
            SuspendLayout();
            _header.AutoSize = true;
            _header.EnableShadow = false;
            _header.ForeColor = Color.FromArgb(32, 32, 32);
            _header.Location = new Point(40, 30);
            _header.Name = "_header";
            _header.Text = "Your BrabeZa account is activated.";
            _okButton.BackColor = Color.Transparent;
            _okButton.ButtonType = CustomButton.BtnType.MediumGreen;
            _okButton.ForeColor = Color.White;
            _okButton.Location = new Point(136, 90);
            _okButton.Name = "_okButton";
            _okButton.Size = new Size(110, 32);
            _okButton.TabIndex = 0;
            _okButton.Text = "OK";
            Controls.Add(_header);
            Controls.Add(_okButton);
            Name = "ActivationSuccessPanel";
            Size = new Size(383, 150);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Card shown when the activation failed, with the reason set by SetMessage.
    /// </summary>
    public class ActivationErrorPanel : GenericPanel
    {
        private CustomLabel _messageLabel;
        private CustomButton _exitButton;
        private CustomButton _tryAgainButton;

        public ActivationErrorPanel()
        {
            InitializeComponent();
            _messageLabel.Font = MainForm.Font11;
        }

        public CustomButton ExitButton { get { return _exitButton; } }
        public CustomButton TryAgainButton { get { return _tryAgainButton; } }

        public void SetMessage(string message)
        {
            _messageLabel.Text = message;
        }

        private void InitializeComponent()
        {
            _messageLabel = new CustomLabel();
            _exitButton = new CustomButton();
            _tryAgainButton = new CustomButton();
            SuspendLayout();
            _messageLabel.AutoSize = false;
            _messageLabel.EnableShadow = false;
            _messageLabel.ForeColor = Color.FromArgb(178, 0, 0);
            _messageLabel.Location = new Point(20, 10);
            _messageLabel.Size = new Size(343, 75);
            _messageLabel.Name = "_messageLabel";
            _messageLabel.Text = "Sorry, we ran into an error trying to configure your account on this computer.";
            _exitButton.BackColor = Color.Transparent;
            _exitButton.ButtonType = CustomButton.BtnType.MediumGray;
            _exitButton.ForeColor = Color.White;
            _exitButton.Location = new Point(40, 95);
            _exitButton.Name = "_exitButton";
            _exitButton.Size = new Size(110, 32);
            _exitButton.TabIndex = 1;
            _exitButton.Text = "Exit";
            _tryAgainButton.BackColor = Color.Transparent;
            _tryAgainButton.ButtonType = CustomButton.BtnType.MediumGreen;
            _tryAgainButton.ForeColor = Color.White;
            _tryAgainButton.Location = new Point(233, 95);
            _tryAgainButton.Name = "_tryAgainButton";
            _tryAgainButton.Size = new Size(110, 32);
            _tryAgainButton.TabIndex = 0;
            _tryAgainButton.Text = "Try again";
            Controls.Add(_messageLabel);
            Controls.Add(_exitButton);
            Controls.Add(_tryAgainButton);
            Name = "ActivationErrorPanel";
            Size = new Size(383, 150);
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Card of the connection error view shown when there is no network.
    /// </summary>
    public class NetworkNotAvailableMessage : GenericPanel
    {
        private CustomLabel _messageLabel1;
        private CustomLabel _messageLabel2;

        public NetworkNotAvailableMessage()
        {
            InitializeComponent();
            _messageLabel1.Font = _messageLabel2.Font = MainForm.Font14;
        }

        private void InitializeComponent()
        {
            _messageLabel1 = new CustomLabel();
            _messageLabel2 = new CustomLabel();
            SuspendLayout();
            _messageLabel1.AutoSize = true;
            _messageLabel1.EnableShadow = false;
            _messageLabel1.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel1.Location = new Point(160, 20);
            _messageLabel1.Name = "_messageLabel1";
            _messageLabel1.Text = " \u2022 Your computer is not connected to the Internet.";
            _messageLabel2.AutoSize = true;
            _messageLabel2.EnableShadow = false;
            _messageLabel2.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel2.Location = new Point(160, 50);
            _messageLabel2.Name = "_messageLabel2";
            _messageLabel2.Text = " \u2022 Please check your network connection and try again.";
            Controls.Add(_messageLabel1);
            Controls.Add(_messageLabel2);
            Name = "NetworkNotAvailableMessage";
            Size = new Size(753, 188);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
