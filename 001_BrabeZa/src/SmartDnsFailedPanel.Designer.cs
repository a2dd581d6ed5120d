using System;
using HtmlRenderer;

namespace BrabeZa
{
	partial class SmartDnsFailedPanel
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SmartDnsFailedPanel));
			this._headerLabel = new HtmlPanel();
			this._backButton = new BrabeZa.CustomButton();
			this._linkLabel1 = new System.Windows.Forms.LinkLabel();
			this._logoImage = new System.Windows.Forms.PictureBox();
			this._messageLabel1 = new HtmlPanel();
			this._linkLabel2 = new System.Windows.Forms.LinkLabel();
			this._viewLogButton = new BrabeZa.CustomButton();
			this._saveLogButton = new BrabeZa.CustomButton();
			((System.ComponentModel.ISupportInitialize)(this._logoImage)).BeginInit();
			this.SuspendLayout();
			// 
			// _headerLabel
			// 
			this._headerLabel.AutoScroll = true;
			this._headerLabel.AutoScrollMinSize = new System.Drawing.Size(345, 26);
			this._headerLabel.BackColor = System.Drawing.Color.Transparent;
			this._headerLabel.BaseStylesheet = null;
			this._headerLabel.Cursor = System.Windows.Forms.Cursors.IBeam;
			this._headerLabel.Enabled = false;
			this._headerLabel.Location = new System.Drawing.Point(318, 62);
			this._headerLabel.Name = "_headerLabel";
			this._headerLabel.Size = new System.Drawing.Size(345, 30);
			this._headerLabel.TabIndex = 33;
			this._headerLabel.Text = "<div style=\"font: 23px \'Myriad Pro\'; color: red\">Oops! Something\'s gone wrong</div" +
    ">";
			// 
			// _backButton
			// 
			this._backButton.BackColor = System.Drawing.Color.Transparent;
			this._backButton.ButtonType = CustomButton.BtnType.MediumGreen;
			this._backButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._backButton.ForeColor = System.Drawing.Color.White;
			this._backButton.ImageToTextGap = 4;
			this._backButton.ImageVerticalOffset = 0;
			this._backButton.Location = new System.Drawing.Point(467, 300);
			this._backButton.Name = "_backButton";
			this._backButton.Size = new System.Drawing.Size(101, 35);
			this._backButton.TabIndex = 29;
			this._backButton.Text = "Back";
			this._backButton.UseVisualStyleBackColor = false;
			// 
			// _linkLabel1
			// 
			this._linkLabel1.AutoSize = true;
			this._linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._linkLabel1.Location = new System.Drawing.Point(313, 196);
			this._linkLabel1.Name = "_linkLabel1";
			this._linkLabel1.Size = new System.Drawing.Size(39, 20);
			this._linkLabel1.TabIndex = 27;
			this._linkLabel1.TabStop = true;
			this._linkLabel1.Text = "help";
			// 
			// _logoImage
			// 
			this._logoImage.BackColor = System.Drawing.Color.Transparent;
			this._logoImage.Image = global::BrabeZa.Properties.Resources.SmartDnsDisabledImage;
			this._logoImage.Location = new System.Drawing.Point(54, 73);
			this._logoImage.Name = "_logoImage";
			this._logoImage.Size = new System.Drawing.Size(232, 220);
			this._logoImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this._logoImage.TabIndex = 15;
			this._logoImage.TabStop = false;
			// 
			// _messageLabel1
			// 
			this._messageLabel1.AutoScroll = true;
			this._messageLabel1.AutoScrollMinSize = new System.Drawing.Size(381, 105);
			this._messageLabel1.BackColor = System.Drawing.Color.Transparent;
			this._messageLabel1.BaseStylesheet = null;
			this._messageLabel1.Cursor = System.Windows.Forms.Cursors.IBeam;
			this._messageLabel1.Enabled = false;
			this._messageLabel1.Location = new System.Drawing.Point(318, 106);
			this._messageLabel1.Name = "_messageLabel1";
			this._messageLabel1.Size = new System.Drawing.Size(381, 137);
			this._messageLabel1.TabIndex = 34;
			this._messageLabel1.Text = resources.GetString("_messageLabel1.Text");
			// 
			// _linkLabel2
			// 
			this._linkLabel2.AutoSize = true;
			this._linkLabel2.Cursor = System.Windows.Forms.Cursors.Default;
			this._linkLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._linkLabel2.Location = new System.Drawing.Point(416, 196);
			this._linkLabel2.Name = "_linkLabel2";
			this._linkLabel2.Size = new System.Drawing.Size(83, 20);
			this._linkLabel2.TabIndex = 35;
			this._linkLabel2.TabStop = true;
			this._linkLabel2.Text = "contact us";
			// 
			// _viewLogButton
			// 
			this._viewLogButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right));
			this._viewLogButton.BackColor = System.Drawing.Color.Transparent;
			this._viewLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._viewLogButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._viewLogButton.ForeColor = System.Drawing.Color.Black;
			this._viewLogButton.Image = global::BrabeZa.Resource.ShowLogIcon;
			this._viewLogButton.ImageToTextGap = 4;
			this._viewLogButton.ImageVerticalOffset = 0;
			this._viewLogButton.Location = new System.Drawing.Point(185, 300);
			this._viewLogButton.Name = "_viewLogButton";
			this._viewLogButton.Size = new System.Drawing.Size(101, 35);
			this._viewLogButton.TabIndex = 37;
			this._viewLogButton.Text = "View Log";
			this._viewLogButton.UseVisualStyleBackColor = false;
			this._viewLogButton.Click += new System.EventHandler(this.ViewLogButton_Click);
			// 
			// _saveLogButton
			// 
			this._saveLogButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right));
			this._saveLogButton.BackColor = System.Drawing.Color.Transparent;
			this._saveLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._saveLogButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this._saveLogButton.ForeColor = System.Drawing.Color.Black;
			this._saveLogButton.Image = global::BrabeZa.Resource.SaveLogIcon;
			this._saveLogButton.ImageToTextGap = 4;
			this._saveLogButton.ImageVerticalOffset = 0;
			this._saveLogButton.Location = new System.Drawing.Point(326, 300);
			this._saveLogButton.Name = "_saveLogButton";
			this._saveLogButton.Size = new System.Drawing.Size(101, 35);
			this._saveLogButton.TabIndex = 36;
			this._saveLogButton.Text = "Save Log";
			this._saveLogButton.UseVisualStyleBackColor = false;
			this._saveLogButton.Click += new System.EventHandler(this.SaveLogButton_Click);
			// 
			// SmartDnsFailedPanel
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this._viewLogButton);
			this.Controls.Add(this._saveLogButton);
			this.Controls.Add(this._linkLabel2);
			this.Controls.Add(this._headerLabel);
			this.Controls.Add(this._backButton);
			this.Controls.Add(this._linkLabel1);
			this.Controls.Add(this._logoImage);
			this.Controls.Add(this._messageLabel1);
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "SmartDnsFailedPanel";
			this.Size = new System.Drawing.Size(753, 480);
			((System.ComponentModel.ISupportInitialize)(this._logoImage)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.PictureBox _logoImage;
		private System.Windows.Forms.LinkLabel _linkLabel1;
		private CustomButton _backButton;
		private HtmlRenderer.HtmlPanel _headerLabel;
		private HtmlRenderer.HtmlPanel _messageLabel1;
		private System.Windows.Forms.LinkLabel _linkLabel2;
		private CustomButton _viewLogButton;
		private CustomButton _saveLogButton;
	}
}
