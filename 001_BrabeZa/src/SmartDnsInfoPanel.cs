/*
 * Information page about the video streaming optimizer, with plain and HTML-rendered text, two
 * link labels and two buttons. After the designer layout, the constructor applies shared MainForm
 * fonts, scales both button fonts by MainForm.FontCoeff and wires the links to fixed URLs. The
 * owner reads the buttons through two properties to attach its own handlers.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BrabeZa
{
	public class SmartDnsInfoPanel : GenericPanel
	{
		private System.ComponentModel.IContainer components = null;

		public SmartDnsInfoPanel() :base()
		{
			InitializeComponent();
			_headerLabel.Font = MainForm.Font18;
			// Chained assignment: the message label and the first link both receive the same
			// Font13 instance.
			_messageLabel1.Font = _linkLabel1.Font = MainForm.Font13;
			_linkLabel2.Font = MainForm.Font13Bold;
			_backToHomeButton.Font = new Font(_backToHomeButton.Font.FontFamily, _backToHomeButton.Font.Size * MainForm.FontCoeff, _backToHomeButton.Font.Style);
			_enableButton.Font = new Font(_enableButton.Font.FontFamily, _enableButton.Font.Size * MainForm.FontCoeff, _enableButton.Font.Style);

			// Anonymous handlers attached once here; each click opens its URL through
			// AppUtils.OpenUrl.
			_linkLabel1.LinkClicked += delegate { AppUtils.OpenUrl(AppUtils.SmartDnsSeeMoreUrl); };
			_linkLabel2.LinkClicked += delegate { AppUtils.OpenUrl(AppUtils.SmartDnsLearnWhyUrl); };
		}

		/// <summary>
		/// Returned as the Button base type, so callers can hook Click without depending on
		/// CustomButton members.
		/// </summary>
		public Button BackToHomeButton
		{
			get { return _backToHomeButton; }
		}

		public Button EnableButton
		{
			get { return _enableButton; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            this._headerLabel = new CustomLabel();
            this._messageLabel1 = new CustomLabel();
            this._linkLabel1 = new System.Windows.Forms.LinkLabel();
            this._linkLabel2 = new System.Windows.Forms.LinkLabel();
            this._backToHomeButton = new CustomButton();
            this._enableButton = new CustomButton();
            this._hrLine = new System.Windows.Forms.PictureBox();
            this._checkSign2 = new System.Windows.Forms.PictureBox();
            this._checkSign1 = new System.Windows.Forms.PictureBox();
            this._messageLabel2 = new HtmlRenderer.HtmlPanel();
            this._messageLabel3 = new HtmlRenderer.HtmlPanel();
            this._messageLabel4 = new HtmlRenderer.HtmlPanel();
            this._messageLabel5 = new HtmlRenderer.HtmlPanel();
            ((System.ComponentModel.ISupportInitialize)(this._hrLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._checkSign2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._checkSign1)).BeginInit();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.EnableShadow = false;
            this._headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._headerLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._headerLabel.Location = new System.Drawing.Point(225, 34);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.ShadowColor = System.Drawing.Color.Empty;
            this._headerLabel.ShadowOffset = 0;
            this._headerLabel.Size = new System.Drawing.Size(302, 29);
            this._headerLabel.TabIndex = 1;
            this._headerLabel.Text = "Video Streaming Optimizer";
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel1.Location = new System.Drawing.Point(85, 77);
            this._messageLabel1.MaximumSize = new System.Drawing.Size(600, 0);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(597, 40);
            this._messageLabel1.TabIndex = 14;
            this._messageLabel1.Text = "If you want to stream videos from websites that block foreign viewers, this featur" +
                "e is right for you.";
            // 
            // _linkLabel1
            // 
            this._linkLabel1.AutoSize = true;
            this._linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._linkLabel1.Location = new System.Drawing.Point(85, 250);
            this._linkLabel1.Name = "_linkLabel1";
            this._linkLabel1.Size = new System.Drawing.Size(82, 20);
            this._linkLabel1.TabIndex = 21;
            this._linkLabel1.TabStop = true;
            this._linkLabel1.Text = "See more.";
            // 
            // _linkLabel2
            // 
            this._linkLabel2.AutoSize = true;
            this._linkLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._linkLabel2.Location = new System.Drawing.Point(423, 328);
            this._linkLabel2.Name = "_linkLabel2";
            this._linkLabel2.Size = new System.Drawing.Size(95, 20);
            this._linkLabel2.TabIndex = 23;
            this._linkLabel2.TabStop = true;
            this._linkLabel2.Text = "Learn why.";
            // 
            // _backToHomeButton
            // 
            this._backToHomeButton.BackColor = System.Drawing.Color.Transparent;
            this._backToHomeButton.ButtonType = BrabeZa.CustomButton.BtnType.MediumGray;
            this._backToHomeButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._backToHomeButton.ForeColor = System.Drawing.Color.White;
            this._backToHomeButton.ImageToTextGap = 4;
            this._backToHomeButton.ImageVerticalOffset = 0;
            this._backToHomeButton.Location = new System.Drawing.Point(219, 389);
            this._backToHomeButton.Name = "_backToHomeButton";
            this._backToHomeButton.Size = new System.Drawing.Size(130, 35);
            this._backToHomeButton.TabIndex = 25;
            this._backToHomeButton.Text = "Back to Home";
            this._backToHomeButton.UseVisualStyleBackColor = false;
            // 
            // _enableButton
            // 
            this._enableButton.BackColor = System.Drawing.Color.Transparent;
            this._enableButton.ButtonType = BrabeZa.CustomButton.BtnType.MediumGreen;
            this._enableButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._enableButton.ForeColor = System.Drawing.Color.White;
            this._enableButton.ImageToTextGap = 4;
            this._enableButton.ImageVerticalOffset = 0;
            this._enableButton.Location = new System.Drawing.Point(403, 389);
            this._enableButton.Name = "_enableButton";
            this._enableButton.Size = new System.Drawing.Size(130, 35);
            this._enableButton.TabIndex = 26;
            this._enableButton.Text = "Enable";
            this._enableButton.UseVisualStyleBackColor = false;
            // 
            // _hrLine
            // 
            this._hrLine.BackColor = System.Drawing.Color.Transparent;
            this._hrLine.Image = global::BrabeZa.Properties.Resources.SmartDnsInfoHrImage;
            this._hrLine.Location = new System.Drawing.Point(88, 296);
            this._hrLine.Name = "_hrLine";
            this._hrLine.Size = new System.Drawing.Size(577, 3);
            this._hrLine.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._hrLine.TabIndex = 24;
            this._hrLine.TabStop = false;
            // 
            // _checkSign2
            // 
            this._checkSign2.BackColor = System.Drawing.Color.Transparent;
            this._checkSign2.Image = global::BrabeZa.Properties.Resources.VSO_Benefits_Icon_28x28;
            this._checkSign2.Location = new System.Drawing.Point(135, 178);
            this._checkSign2.Name = "_checkSign2";
            this._checkSign2.Size = new System.Drawing.Size(29, 29);
            this._checkSign2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._checkSign2.TabIndex = 18;
            this._checkSign2.TabStop = false;
            // 
            // _checkSign1
            // 
            this._checkSign1.BackColor = System.Drawing.Color.Transparent;
            this._checkSign1.Image = global::BrabeZa.Properties.Resources.VSO_Benefits_Icon_28x28;
            this._checkSign1.Location = new System.Drawing.Point(135, 139);
            this._checkSign1.Name = "_checkSign1";
            this._checkSign1.Size = new System.Drawing.Size(29, 29);
            this._checkSign1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._checkSign1.TabIndex = 15;
            this._checkSign1.TabStop = false;
            // 
            // _messageLabel2
            // 
            this._messageLabel2.AutoScroll = true;
            this._messageLabel2.AutoScrollMinSize = new System.Drawing.Size(390, 18);
            this._messageLabel2.BackColor = System.Drawing.Color.Transparent;
            this._messageLabel2.BaseStylesheet = null;
            this._messageLabel2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._messageLabel2.Enabled = false;
            this._messageLabel2.Location = new System.Drawing.Point(195, 145);
            this._messageLabel2.Name = "_messageLabel2";
            this._messageLabel2.Size = new System.Drawing.Size(390, 23);
            this._messageLabel2.TabIndex = 27;
            this._messageLabel2.Text = "<div style=\"font: 16px \'Myriad Pro\'\"><b>Optimized for unblocking </b>video streami" +
                "ng websites</div>";
            // 
            // _messageLabel3
            // 
            this._messageLabel3.AutoScroll = true;
            this._messageLabel3.AutoScrollMinSize = new System.Drawing.Size(390, 18);
            this._messageLabel3.BackColor = System.Drawing.Color.Transparent;
            this._messageLabel3.BaseStylesheet = null;
            this._messageLabel3.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._messageLabel3.Enabled = false;
            this._messageLabel3.Location = new System.Drawing.Point(195, 184);
            this._messageLabel3.Name = "_messageLabel3";
            this._messageLabel3.Size = new System.Drawing.Size(390, 23);
            this._messageLabel3.TabIndex = 28;
            this._messageLabel3.Text = "<div style=\"font: 16px \'Myriad Pro\'\"><b>Streams video faster </b>then ever before" +
                "</div>";
            // 
            // _messageLabel4
            // 
            this._messageLabel4.AutoScroll = true;
            this._messageLabel4.AutoScrollMinSize = new System.Drawing.Size(611, 18);
            this._messageLabel4.BackColor = System.Drawing.Color.Transparent;
            this._messageLabel4.BaseStylesheet = null;
            this._messageLabel4.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._messageLabel4.Enabled = false;
            this._messageLabel4.Location = new System.Drawing.Point(89, 232);
            this._messageLabel4.Name = "_messageLabel4";
            this._messageLabel4.Size = new System.Drawing.Size(611, 23);
            this._messageLabel4.TabIndex = 29;
            this._messageLabel4.Text = "<div style=\"font: 16px \'Myriad Pro\'\"><b>Please note:  </b>This is <b>not a VPN, <" +
                "/b>hence it does not offer privacy-enhancing benefits.</div>";
            // 
            // _messageLabel5
            // 
            this._messageLabel5.AutoScroll = true;
            this._messageLabel5.AutoScrollMinSize = new System.Drawing.Size(435, 36);
            this._messageLabel5.BackColor = System.Drawing.Color.Transparent;
            this._messageLabel5.BaseStylesheet = null;
            this._messageLabel5.Cursor = System.Windows.Forms.Cursors.IBeam;
            this._messageLabel5.Enabled = false;
            this._messageLabel5.Location = new System.Drawing.Point(190, 312);
            this._messageLabel5.Name = "_messageLabel5";
            this._messageLabel5.Size = new System.Drawing.Size(435, 43);
            this._messageLabel5.TabIndex = 30;
            this._messageLabel5.Text = "<div style=\"font: 16px \'Myriad Pro\'\"><b><span style=\"color: red\">Important:</span>" +
                "  Please close all web browser windows<br><span style=\"margin-left: 45px\">before " +
                "clicking \'Enable\'.</span></b></div>";
            // 
            // SmartDnsInfoPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._linkLabel1);
            this.Controls.Add(this._messageLabel4);
            this.Controls.Add(this._messageLabel3);
            this.Controls.Add(this._messageLabel2);
            this.Controls.Add(this._enableButton);
            this.Controls.Add(this._backToHomeButton);
            this.Controls.Add(this._hrLine);
            this.Controls.Add(this._linkLabel2);
            this.Controls.Add(this._checkSign2);
            this.Controls.Add(this._checkSign1);
            this.Controls.Add(this._messageLabel1);
            this.Controls.Add(this._headerLabel);
            this.Controls.Add(this._messageLabel5);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SmartDnsInfoPanel";
            this.Size = new System.Drawing.Size(753, 480);
            ((System.ComponentModel.ISupportInitialize)(this._hrLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._checkSign2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._checkSign1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}


		#endregion

		private CustomLabel _headerLabel;
        private CustomLabel _messageLabel1;
		private System.Windows.Forms.PictureBox _checkSign1;
		private System.Windows.Forms.PictureBox _checkSign2;
		private System.Windows.Forms.LinkLabel _linkLabel1;
		private System.Windows.Forms.LinkLabel _linkLabel2;
		private System.Windows.Forms.PictureBox _hrLine;
		private CustomButton _backToHomeButton;
		private CustomButton _enableButton;
        private HtmlRenderer.HtmlPanel _messageLabel2;
        private HtmlRenderer.HtmlPanel _messageLabel3;
        private HtmlRenderer.HtmlPanel _messageLabel4;
        private HtmlRenderer.HtmlPanel _messageLabel5;
    }
}
