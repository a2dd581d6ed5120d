/*
 * Shows connection progress with a header, a progress bar, the target location with its flag, and
 * cancel and referral buttons. After the designer layout, the constructor applies MainForm's
 * shared fonts and scales the button fonts by MainForm.FontCoeff. The location, flag and progress
 * setters can be called from any thread, because each one marshals onto the panel's owning thread
 * first.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
	public class ConnectingPanel : GenericPanel
	{
		private IContainer components;
		private PictureBox pictureBox1;
		private CustomProgress customProgress1;
		private CustomButton _cancelButton;
		private CustomLabel _headerLabel;
		private CustomButton _referYourFriendsButton;
		private FlowLayoutPanel flowLayoutPanel1;
		private CustomLabel _serverLocation;
		private PictureBox countryImage;

		public ConnectingPanel()
		{
			this.InitializeComponent();

			this._headerLabel.Font = MainForm.Font18;
			this._serverLocation.Font = MainForm.Font12;
			this._cancelButton.Font = new Font(this._cancelButton.Font.FontFamily, this._cancelButton.Font.Size * MainForm.FontCoeff, this._cancelButton.Font.Style);
			this._referYourFriendsButton.Font = new Font(this._referYourFriendsButton.Font.FontFamily, this._referYourFriendsButton.Font.Size * MainForm.FontCoeff, this._referYourFriendsButton.Font.Style);
		}

		public Image CountryImage
		{
			set
			{
				if (this.InvokeRequired)
				{
					// Invoke blocks the calling thread until the setter runs again on the owning
					// thread. There InvokeRequired is false, so the recursion stops after one hop.
					this.Invoke((MethodInvoker)delegate { this.CountryImage = value; });
					return;
				}

				countryImage.Image = value;
			}
		}

		public Button ReferFriendButton
		{
			get { return this._referYourFriendsButton; }
		}

		public Button CancelButton
		{
			get { return this._cancelButton; }
		}

		public string ServerLocation
		{
			set
			{
				if (this.InvokeRequired)
				{
					this.Invoke((MethodInvoker)delegate { this.ServerLocation = value; });
					return;
				}

				this._serverLocation.Text = value;
			}
		}

		public int ProgressValue
		{
			set
			{
				if (this.customProgress1.InvokeRequired)
				{
					// Unlike the other setters, this delegate writes the progress bar directly
					// instead of calling the property again. The designer sets the bar's Maximum
					// to 100.
					this.Invoke((MethodInvoker)delegate { this.customProgress1.Value = value; });
					return;
				}

				customProgress1.Value = value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new PictureBox();
			this._cancelButton = new CustomButton();
			this.customProgress1 = new CustomProgress();
			this._headerLabel = new CustomLabel();
			this._referYourFriendsButton = new CustomButton();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this._serverLocation = new CustomLabel();
			this.countryImage = new PictureBox();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			((ISupportInitialize)(this.countryImage)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resource.connglobe;
			this.pictureBox1.Location = new Point(319, 44);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(133, 138);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// _cancelButton
			// 
			this._cancelButton.BackColor = Color.Transparent;
			this._cancelButton.ButtonType = CustomButton.BtnType.MediumRed;
			this._cancelButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._cancelButton.ImageToTextGap = 4;
			this._cancelButton.ImageVerticalOffset = 0;
			this._cancelButton.Location = new Point(326, 303);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new Size(124, 39);
			this._cancelButton.TabIndex = 4;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.UseVisualStyleBackColor = true;
			// 
			// customProgress1
			// 
			this.customProgress1.BackColor = Color.Transparent;
			this.customProgress1.BackLeft = Resource.ProgressBackLeft;
			this.customProgress1.BackRight = Resource.ProgressBackRight;
			this.customProgress1.BackSpan = Resource.ProgressBackSpan;
			this.customProgress1.BarFill = Resource.ProgressFill;
			this.customProgress1.Location = new Point(255, 228);
			this.customProgress1.Maximum = 100;
			this.customProgress1.Name = "customProgress1";
			this.customProgress1.Size = new Size(276, 32);
			this.customProgress1.TabIndex = 2;
			this.customProgress1.Value = 0;
			// 
			// _headerLabel
			// 
			this._headerLabel.AutoSize = true;
			this._headerLabel.EnableShadow = false;
			this._headerLabel.ForeColor = Color.FromArgb(34, 34, 34);
			this._headerLabel.Location = new Point(259, 195);
			this._headerLabel.Name = "_headerLabel";
			this._headerLabel.ShadowColor = Color.Empty;
			this._headerLabel.ShadowOffset = 0;
			this._headerLabel.Size = new Size(91, 17);
			this._headerLabel.TabIndex = 1;
			this._headerLabel.Text = "Connecting...";
			// 
			// _referYourFriendsButton
			// 
			this._referYourFriendsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._referYourFriendsButton.BackColor = Color.Transparent;
			this._referYourFriendsButton.ButtonType = CustomButton.BtnType.Green;
			this._referYourFriendsButton.Font = new Font("Arial", 11.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((byte)(238)));
			this._referYourFriendsButton.ImageToTextGap = 4;
			this._referYourFriendsButton.ImageVerticalOffset = 0;
			this._referYourFriendsButton.Location = new Point(188, 417);
			this._referYourFriendsButton.Name = "_referYourFriendsButton";
			this._referYourFriendsButton.Size = new Size(379, 45);
			this._referYourFriendsButton.TabIndex = 6;
			this._referYourFriendsButton.Text = "Refer your friends and get FREE service >>";
			this._referYourFriendsButton.UseVisualStyleBackColor = true;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this._serverLocation);
			this.flowLayoutPanel1.Controls.Add(this.countryImage);
			this.flowLayoutPanel1.Location = new Point(258, 268);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(256, 24);
			this.flowLayoutPanel1.TabIndex = 13;
			// 
			// _serverLocation
			// 
			this._serverLocation.AutoSize = true;
			this._serverLocation.EnableShadow = false;
			this._serverLocation.ForeColor = Color.FromArgb(34, 34, 34);
			this._serverLocation.Location = new Point(3, 0);
			this._serverLocation.Name = "_serverLocation";
			this._serverLocation.ShadowColor = Color.Empty;
			this._serverLocation.ShadowOffset = 0;
			this._serverLocation.Size = new Size(110, 17);
			this._serverLocation.TabIndex = 3;
			this._serverLocation.Text = "to SanFrancisco";
			// 
			// countryImage
			// 
			this.countryImage.BackgroundImageLayout = ImageLayout.None;
			this.countryImage.BorderStyle = BorderStyle.FixedSingle;
			this.countryImage.Image = Resource.us;
			this.countryImage.Location = new Point(116, 3);
			this.countryImage.Margin = new Padding(0, 3, 3, 3);
			this.countryImage.Name = "countryImage";
			this.countryImage.Size = new Size(18, 13);
			this.countryImage.SizeMode = PictureBoxSizeMode.AutoSize;
			this.countryImage.TabIndex = 4;
			this.countryImage.TabStop = false;
			// 
			// ConnectingPanel
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = Resource.connectedBack;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this._referYourFriendsButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this.customProgress1);
			this.Controls.Add(this._headerLabel);
			this.Controls.Add(this.pictureBox1);
			this.ForeColor = Color.White;
			this.Name = "ConnectingPanel";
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
