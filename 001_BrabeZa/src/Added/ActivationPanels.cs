// Added for the build: the four cards of the verification dialog and the network error card of
// the connection error view, whose files are missing, written from their callers in the style of
// ConfigDownloadPanel and DefaultErrorMessage.
using System.Drawing;
using static BrabeZa.ActivationCardControls;
using System.Windows.Forms;

namespace BrabeZa
{
    /// <summary>
    /// The button and label set-up the activation cards share.
    /// </summary>
    internal static class ActivationCardControls
    {
        public static void SetUp(CustomButton button, string name, string text, CustomButton.BtnType type, Point location, int tabIndex)
        {
            button.BackColor = Color.Transparent;
            button.ButtonType = type;
            button.ForeColor = Color.White;
            button.Location = location;
            button.Name = name;
            button.Size = new Size(110, 32);
            button.TabIndex = tabIndex;
            button.Text = text;
        }

        public static void SetUp(CustomLabel label, string name, string text, Color color, Point location)
        {
            label.AutoSize = true;
            label.EnableShadow = false;
            label.ForeColor = color;
            label.Location = location;
            label.Name = name;
            label.Text = text;
        }
    }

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
            SetUp(_header, "_header", "Please enter your activation code:", Color.FromArgb(32, 32, 32), new Point(40, 10));
            _codeTextBox.Location = new Point(40, 45);
            _codeTextBox.Name = "_codeTextBox";
            _codeTextBox.Size = new Size(303, 24);
            _codeTextBox.TabIndex = 0;
            SetUp(_backButton, "_backButton", "Back", CustomButton.BtnType.MediumGray, new Point(40, 95), 2);
            SetUp(_nextButton, "_nextButton", "Next", CustomButton.BtnType.MediumGreen, new Point(233, 95), 1);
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
            SetUp(_header, "_header", "Your BrabeZa account is activated.", Color.FromArgb(32, 32, 32), new Point(40, 30));
            SetUp(_okButton, "_okButton", "OK", CustomButton.BtnType.MediumGreen, new Point(136, 90), 0);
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
            SetUp(_exitButton, "_exitButton", "Exit", CustomButton.BtnType.MediumGray, new Point(40, 95), 1);
            SetUp(_tryAgainButton, "_tryAgainButton", "Try again", CustomButton.BtnType.MediumGreen, new Point(233, 95), 0);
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
            SetUp(_messageLabel1, "_messageLabel1", " \u2022 Your computer is not connected to the Internet.", Color.FromArgb(34, 34, 34), new Point(160, 20));
            SetUp(_messageLabel2, "_messageLabel2", " \u2022 Please check your network connection and try again.", Color.FromArgb(34, 34, 34), new Point(160, 50));
            Controls.Add(_messageLabel1);
            Controls.Add(_messageLabel2);
            Name = "NetworkNotAvailableMessage";
            Size = new Size(753, 188);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
