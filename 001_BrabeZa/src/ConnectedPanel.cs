/*
 * Builds the panel shown once connected: status labels, a location line with a flag image, and
 * disconnect, referral and log buttons. Outside code sets the location text and flag through
 * write-only properties and reaches the four buttons through getters.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BrabeZa
{
	public class ConnectedPanel : GenericPanel
	{
		private IContainer components;
		private CustomLabel _youAreNowLabel;
		private CustomLabel _connectStateLabel;
		private CustomLabel _locationLabel;
		private PictureBox pictureBox1;
		private CustomButton _disconnectButton;
		private CustomButton _referYourFriendButton;
		private CustomButton _saveLogButton;
		private CustomButton _viewLogButton;
		private FlowLayoutPanel flowLayoutPanel1;
		private PictureBox countryImage;

		public ConnectedPanel()
		{
			// Must run first, because every control field is null until it is created here and the
			// font lines below read those controls.
			this.InitializeComponent();

			this._youAreNowLabel.Font = this._connectStateLabel.Font = MainForm.Font17;
			this._locationLabel.Font = MainForm.Font12;
			// Each button keeps its family and style, but its size is multiplied by
			// MainForm.FontCoeff. For a coefficient of 1.2, the designer's 11.25 pt becomes 13.5
			// pt.
			this._saveLogButton.Font = new Font(this._saveLogButton.Font.FontFamily, this._saveLogButton.Font.Size * MainForm.FontCoeff, this._saveLogButton.Font.Style);
			this._viewLogButton.Font = new Font(this._viewLogButton.Font.FontFamily, this._viewLogButton.Font.Size * MainForm.FontCoeff, this._viewLogButton.Font.Style);
			this._disconnectButton.Font = new Font(this._disconnectButton.Font.FontFamily, this._disconnectButton.Font.Size * MainForm.FontCoeff, this._disconnectButton.Font.Style);
			this._referYourFriendButton.Font = new Font(this._referYourFriendButton.Font.FontFamily, this._referYourFriendButton.Font.Size * MainForm.FontCoeff, this._referYourFriendButton.Font.Style);
		}

		public Image CountryImage
		{
			// Sets the control directly, with no InvokeRequired check like ConnectingPanel has, so
			// callers on other threads must marshal first.
			set { this.countryImage.Image = value; }
		}

		public string ServerLocation
		{
			set { this._locationLabel.Text = value; }
		}

		public Button DisconnectButton
		{
			get { return this._disconnectButton; }
		}

		public Button ReferFriendButton
		{
			get { return this._referYourFriendButton; }
		}

		public Button ViewLogButton
		{
			get { return _viewLogButton; }
		}

		public Button SaveLogButton
		{
			get { return _saveLogButton; }
		}

		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns components, so the check keeps Dispose from
			// throwing. Child controls are disposed by base.Dispose through the Controls
			// collection.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new PictureBox();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this._locationLabel = new CustomLabel();
			this.countryImage = new PictureBox();
			this._viewLogButton = new CustomButton();
			this._saveLogButton = new CustomButton();
			this._referYourFriendButton = new CustomButton();
			this._disconnectButton = new CustomButton();
			this._connectStateLabel = new CustomLabel();
			this._youAreNowLabel = new CustomLabel();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			((ISupportInitialize)(this.countryImage)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pictureBox1.Image = Resource.BigGlobe;
			this.pictureBox1.Location = new Point(313, 44);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(139, 138);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.flowLayoutPanel1.Controls.Add(this._locationLabel);
			this.flowLayoutPanel1.Controls.Add(this.countryImage);
			this.flowLayoutPanel1.Location = new Point(270, 226);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(256, 24);
			this.flowLayoutPanel1.TabIndex = 12;
			// 
			// _locationLabel
			// 
			this._locationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._locationLabel.AutoSize = true;
			this._locationLabel.EnableShadow = false;
			this._locationLabel.ForeColor = Color.FromArgb(34, 34, 34);
			this._locationLabel.Location = new Point(3, 0);
			this._locationLabel.Name = "_locationLabel";
			this._locationLabel.ShadowColor = Color.Empty;
			this._locationLabel.ShadowOffset = 0;
			this._locationLabel.Size = new Size(84, 13);
			this._locationLabel.TabIndex = 3;
			this._locationLabel.Text = "to SanFrancisco";
			// 
			// countryImage
			// 
			this.countryImage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.countryImage.BackgroundImageLayout = ImageLayout.None;
			this.countryImage.BorderStyle = BorderStyle.FixedSingle;
			this.countryImage.Image = Resource.us;
			this.countryImage.Location = new Point(90, 3);
			this.countryImage.Margin = new Padding(0, 3, 3, 3);
			this.countryImage.Name = "countryImage";
			this.countryImage.Size = new Size(18, 13);
			this.countryImage.SizeMode = PictureBoxSizeMode.AutoSize;
			this.countryImage.TabIndex = 4;
			this.countryImage.TabStop = false;
			// 
			// _viewLogButton
			// 
			this._viewLogButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._viewLogButton.BackColor = Color.Transparent;
			this._viewLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._viewLogButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._viewLogButton.Image = Resource.ShowLogIcon;
			this._viewLogButton.ImageToTextGap = 4;
			this._viewLogButton.ImageVerticalOffset = 0;
			this._viewLogButton.Location = new Point(383, 256);
			this._viewLogButton.Name = "_viewLogButton";
			this._viewLogButton.Size = new Size(101, 35);
			this._viewLogButton.TabIndex = 11;
			this._viewLogButton.Text = "View Log";
			this._viewLogButton.UseVisualStyleBackColor = false;
			// 
			// _saveLogButton
			// 
			this._saveLogButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._saveLogButton.BackColor = Color.Transparent;
			this._saveLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._saveLogButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._saveLogButton.Image = Resource.SaveLogIcon;
			this._saveLogButton.ImageToTextGap = 4;
			this._saveLogButton.ImageVerticalOffset = 0;
			this._saveLogButton.Location = new Point(276, 256);
			this._saveLogButton.Name = "_saveLogButton";
			this._saveLogButton.Size = new Size(101, 35);
			this._saveLogButton.TabIndex = 7;
			this._saveLogButton.Text = "Save Log";
			this._saveLogButton.UseVisualStyleBackColor = false;
			// 
			// _referYourFriendButton
			// 
			this._referYourFriendButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._referYourFriendButton.BackColor = Color.Transparent;
			this._referYourFriendButton.ButtonType = CustomButton.BtnType.Green;
			this._referYourFriendButton.Font = new Font("Arial", 11.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(238)));
			this._referYourFriendButton.ForeColor = Color.White;
			this._referYourFriendButton.ImageToTextGap = 4;
			this._referYourFriendButton.ImageVerticalOffset = 0;
			this._referYourFriendButton.Location = new Point(188, 417);
			this._referYourFriendButton.Name = "_referYourFriendButton";
			this._referYourFriendButton.Size = new Size(379, 45);
			this._referYourFriendButton.TabIndex = 6;
			this._referYourFriendButton.Text = "Refer your friends and get FREE service >>";
			this._referYourFriendButton.UseVisualStyleBackColor = true;
			// 
			// _disconnectButton
			// 
			this._disconnectButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._disconnectButton.BackColor = Color.Transparent;
			this._disconnectButton.ButtonType = CustomButton.BtnType.MediumRed;
			this._disconnectButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._disconnectButton.ForeColor = Color.White;
			this._disconnectButton.ImageToTextGap = 4;
			this._disconnectButton.ImageVerticalOffset = 0;
			this._disconnectButton.Location = new Point(326, 303);
			this._disconnectButton.Name = "_disconnectButton";
			this._disconnectButton.Size = new Size(124, 39);
			this._disconnectButton.TabIndex = 5;
			this._disconnectButton.Text = "Disconnect";
			this._disconnectButton.UseVisualStyleBackColor = true;
			// 
			// _connectStateLabel
			// 
			this._connectStateLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._connectStateLabel.AutoSize = true;
			this._connectStateLabel.EnableShadow = false;
			this._connectStateLabel.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._connectStateLabel.ForeColor = Color.FromArgb(63, 111, 36);
			this._connectStateLabel.Location = new Point(401, 195);
			this._connectStateLabel.Name = "_connectStateLabel";
			this._connectStateLabel.ShadowColor = Color.Empty;
			this._connectStateLabel.ShadowOffset = 0;
			this._connectStateLabel.Size = new Size(103, 24);
			this._connectStateLabel.TabIndex = 2;
			this._connectStateLabel.Text = "Connected";
			// 
			// _youAreNowLabel
			// 
			this._youAreNowLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this._youAreNowLabel.AutoSize = true;
			this._youAreNowLabel.EnableShadow = false;
			this._youAreNowLabel.ForeColor = Color.FromArgb(34, 34, 34);
			this._youAreNowLabel.Location = new Point(272, 195);
			this._youAreNowLabel.Name = "_youAreNowLabel";
			this._youAreNowLabel.ShadowColor = Color.Empty;
			this._youAreNowLabel.ShadowOffset = 0;
			this._youAreNowLabel.Size = new Size(70, 13);
			this._youAreNowLabel.TabIndex = 0;
			this._youAreNowLabel.Text = "You are now:";
			// 
			// ConnectedPanel
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = Resource.connectedBack;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this._viewLogButton);
			this.Controls.Add(this._saveLogButton);
			this.Controls.Add(this._referYourFriendButton);
			this.Controls.Add(this._disconnectButton);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this._connectStateLabel);
			this.Controls.Add(this._youAreNowLabel);
			this.Name = "ConnectedPanel";
			this.Size = new Size(753, 480);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((ISupportInitialize)(this.countryImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
