using HtmlRenderer;

namespace BrabeZa
{
	partial class SmartDnsEnabledPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartDnsEnabledPanel));
			this._referYourFriendsButton = new BrabeZa.CustomButton();
			this._linkLabel3 = new System.Windows.Forms.LinkLabel();
			this._disableButton = new BrabeZa.CustomButton();
			this._linkLabel1 = new System.Windows.Forms.LinkLabel();
			this._linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this._logoImage = new System.Windows.Forms.PictureBox();
			this._headerLabel1 = new HtmlPanel();
			this._messageLabel1 = new HtmlPanel();
			this._messageLabel2 = new HtmlPanel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._logoImage)).BeginInit();
			this.SuspendLayout();
			// 
			// _referYourFriendsButton
			// 
			this._referYourFriendsButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this._referYourFriendsButton.BackColor = System.Drawing.Color.Transparent;
			this._referYourFriendsButton.ButtonType = CustomButton.BtnType.Green;
			this._referYourFriendsButton.Font = new System.Drawing.Font("Arial", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._referYourFriendsButton.ImageToTextGap = 4;
			this._referYourFriendsButton.ImageVerticalOffset = 0;
			this._referYourFriendsButton.Location = new System.Drawing.Point(187, 414);
			this._referYourFriendsButton.Name = "_referYourFriendsButton";
			this._referYourFriendsButton.Size = new System.Drawing.Size(379, 45);
			this._referYourFriendsButton.TabIndex = 31;
			this._referYourFriendsButton.Text = "Refer your friends and get FREE service >>";
			this._referYourFriendsButton.UseVisualStyleBackColor = true;
			// 
			// _linkLabel3
			// 
			this._linkLabel3.AutoSize = true;
			this._linkLabel3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._linkLabel3.Location = new System.Drawing.Point(415, 372);
			this._linkLabel3.Name = "_linkLabel3";
			this._linkLabel3.Size = new System.Drawing.Size(95, 20);
			this._linkLabel3.TabIndex = 30;
			this._linkLabel3.TabStop = true;
			this._linkLabel3.Text = "Learn why.";
			// 
			// _disableButton
			// 
			this._disableButton.BackColor = System.Drawing.Color.Transparent;
			this._disableButton.ButtonType = CustomButton.BtnType.MediumRed;
			this._disableButton.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._disableButton.ImageToTextGap = 4;
			this._disableButton.ImageVerticalOffset = 0;
			this._disableButton.Location = new System.Drawing.Point(314, 293);
			this._disableButton.Name = "_disableButton";
			this._disableButton.Size = new System.Drawing.Size(124, 39);
			this._disableButton.TabIndex = 28;
			this._disableButton.Text = "Disable";
			this._disableButton.UseVisualStyleBackColor = true;
			// 
			// _linkLabel1
			// 
			this._linkLabel1.AutoSize = true;
			this._linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._linkLabel1.Location = new System.Drawing.Point(554, 148);
			this._linkLabel1.Name = "_linkLabel1";
			this._linkLabel1.Size = new System.Drawing.Size(45, 20);
			this._linkLabel1.TabIndex = 27;
			this._linkLabel1.TabStop = true;
			this._linkLabel1.Text = "here.";
			// 
			// _linkLabel2
			// 
			this._linkLabel2.AutoSize = true;
			this._linkLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._linkLabel2.Location = new System.Drawing.Point(328, 204);
			this._linkLabel2.Name = "_linkLabel2";
			this._linkLabel2.Size = new System.Drawing.Size(78, 20);
			this._linkLabel2.TabIndex = 21;
			this._linkLabel2.TabStop = true;
			this._linkLabel2.Text = "Click here";
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.Image = global::BrabeZa.Properties.Resources.SmartDnsInfoHrImage;
			this.pictureBox2.Location = new System.Drawing.Point(101, 264);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(560, 3);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 24;
			this.pictureBox2.TabStop = false;
			// 
			// _logoImage
			// 
			this._logoImage.BackColor = System.Drawing.Color.Transparent;
			this._logoImage.Image = global::BrabeZa.Properties.Resources.SmartDnsEnabledImage;
			this._logoImage.Location = new System.Drawing.Point(54, 58);
			this._logoImage.Name = "_logoImage";
			this._logoImage.Size = new System.Drawing.Size(232, 220);
			this._logoImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._logoImage.TabIndex = 15;
			this._logoImage.TabStop = false;
			// 
			// _headerLabel1
			// 
			this._headerLabel1.AutoScroll = true;
			this._headerLabel1.AutoScrollMinSize = new System.Drawing.Size(345, 23);
			this._headerLabel1.BackColor = System.Drawing.Color.Transparent;
			this._headerLabel1.BaseStylesheet = null;
			this._headerLabel1.Cursor = System.Windows.Forms.Cursors.IBeam;
			this._headerLabel1.Enabled = false;
			this._headerLabel1.Location = new System.Drawing.Point(317, 39);
			this._headerLabel1.Name = "_headerLabel1";
			this._headerLabel1.Size = new System.Drawing.Size(345, 28);
			this._headerLabel1.TabIndex = 32;
			this._headerLabel1.Text = "<div style=\"font: 20px \'Myriad Pro\'\">Video Streaming Optimizer: <b>Enabled</b></div>" +
    "";
			// 
			// _messageLabel1
			// 
			this._messageLabel1.AutoScroll = true;
			this._messageLabel1.AutoScrollMinSize = new System.Drawing.Size(405, 184);
			this._messageLabel1.BackColor = System.Drawing.Color.Transparent;
			this._messageLabel1.BaseStylesheet = null;
			this._messageLabel1.Cursor = System.Windows.Forms.Cursors.IBeam;
			this._messageLabel1.Enabled = false;
			this._messageLabel1.Location = new System.Drawing.Point(291, 73);
			this._messageLabel1.Name = "_messageLabel1";
			this._messageLabel1.Size = new System.Drawing.Size(405, 205);
			this._messageLabel1.TabIndex = 33;
			this._messageLabel1.Text = resources.GetString("_messageLabel1.Text");
			// 
			// _messageLabel2
			// 
			this._messageLabel2.AutoScroll = true;
			this._messageLabel2.AutoScrollMinSize = new System.Drawing.Size(426, 36);
			this._messageLabel2.BackColor = System.Drawing.Color.Transparent;
			this._messageLabel2.BaseStylesheet = null;
			this._messageLabel2.Cursor = System.Windows.Forms.Cursors.IBeam;
			this._messageLabel2.Enabled = false;
			this._messageLabel2.Location = new System.Drawing.Point(193, 355);
			this._messageLabel2.Name = "_messageLabel2";
			this._messageLabel2.Size = new System.Drawing.Size(426, 43);
			this._messageLabel2.TabIndex = 34;
			this._messageLabel2.Text = "<div style=\"font: 16px \'Myriad Pro\'\"><b>Recommended: Close all web browser windows" +
    "<br><span style=\"margin-left: 45px\">after clicking \'Disable\'.</span></b></div>";
			// 
			// SmartDnsEnabledPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this._headerLabel1);
			this.Controls.Add(this._referYourFriendsButton);
			this.Controls.Add(this._linkLabel3);
			this.Controls.Add(this._disableButton);
			this.Controls.Add(this._linkLabel1);
			this.Controls.Add(this._linkLabel2);
			this.Controls.Add(this._logoImage);
			this.Controls.Add(this._messageLabel1);
			this.Controls.Add(this._messageLabel2);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "SmartDnsEnabledPanel";
			this.Size = new System.Drawing.Size(753, 480);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._logoImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox _logoImage;
		private System.Windows.Forms.LinkLabel _linkLabel2;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.LinkLabel _linkLabel1;
		private CustomButton _disableButton;
		private System.Windows.Forms.LinkLabel _linkLabel3;
		private CustomButton _referYourFriendsButton;
		private HtmlRenderer.HtmlPanel _headerLabel1;
		private HtmlRenderer.HtmlPanel _messageLabel1;
		private HtmlRenderer.HtmlPanel _messageLabel2;
	}
}
