namespace BrabeZa
{
    partial class SimultaneousErrorPanel
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimultaneousErrorPanel));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._messageLabel1 = new BrabeZa.CustomLabel();
            this._headerLabel = new BrabeZa.CustomLabel();
            this._backToLocationsButton = new BrabeZa.CustomButton();
            this._messageLabel2 = new BrabeZa.CustomLabel();
            this._buyNowButton = new BrabeZa.CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrabeZa.Resource.BigError;
            this.pictureBox1.Location = new System.Drawing.Point(343, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(85, 97);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel1.Location = new System.Drawing.Point(168, 176);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(404, 17);
            this._messageLabel1.TabIndex = 14;
            this._messageLabel1.Text = " • Your account is currently connected from another computer. ";
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.EnableShadow = false;
            this._headerLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._headerLabel.Location = new System.Drawing.Point(149, 118);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.ShadowColor = System.Drawing.Color.Empty;
            this._headerLabel.ShadowOffset = 0;
            this._headerLabel.Size = new System.Drawing.Size(316, 17);
            this._headerLabel.TabIndex = 13;
            this._headerLabel.Text = "Sorry, we weren't able to connect to this location.";
            // 
            // _backToLocationsButton
            // 
            this._backToLocationsButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._backToLocationsButton.BackColor = System.Drawing.Color.Transparent;
            this._backToLocationsButton.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this._backToLocationsButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._backToLocationsButton.ForeColor = System.Drawing.Color.White;
            this._backToLocationsButton.ImageToTextGap = 4;
            this._backToLocationsButton.ImageVerticalOffset = 0;
            this._backToLocationsButton.Location = new System.Drawing.Point(182, 406);
            this._backToLocationsButton.Name = "_backToLocationsButton";
            this._backToLocationsButton.Size = new System.Drawing.Size(191, 45);
            this._backToLocationsButton.TabIndex = 12;
            this._backToLocationsButton.Text = "← Back to locations list";
            this._backToLocationsButton.UseVisualStyleBackColor = true;
            // 
            // _messageLabel2
            // 
            this._messageLabel2.AutoSize = true;
            this._messageLabel2.EnableShadow = false;
            this._messageLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel2.Location = new System.Drawing.Point(168, 214);
            this._messageLabel2.Name = "_messageLabel2";
            this._messageLabel2.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel2.ShadowOffset = 0;
            this._messageLabel2.Size = new System.Drawing.Size(397, 68);
            this._messageLabel2.TabIndex = 15;
            this._messageLabel2.Text = resources.GetString("_messageLabel2.Text");
            // 
            // _buyNowButton
            // 
            this._buyNowButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._buyNowButton.BackColor = System.Drawing.Color.Transparent;
            this._buyNowButton.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this._buyNowButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._buyNowButton.ForeColor = System.Drawing.Color.White;
            this._buyNowButton.ImageToTextGap = 4;
            this._buyNowButton.ImageVerticalOffset = 0;
            this._buyNowButton.Location = new System.Drawing.Point(379, 406);
            this._buyNowButton.Name = "_buyNowButton";
            this._buyNowButton.Size = new System.Drawing.Size(191, 45);
            this._buyNowButton.TabIndex = 16;
            this._buyNowButton.Text = "Buy Now >>";
            this._buyNowButton.UseVisualStyleBackColor = true;
            // 
            // SimultaneousErrorPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::BrabeZa.Resource.ErrPanelBack1;
            this.Controls.Add(this._buyNowButton);
            this.Controls.Add(this._messageLabel2);
            this.Controls.Add(this._messageLabel1);
            this.Controls.Add(this._headerLabel);
            this.Controls.Add(this._backToLocationsButton);
            this.Controls.Add(this.pictureBox1);
            this.Name = "SimultaneousErrorPanel";
            this.Size = new System.Drawing.Size(753, 480);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private CustomButton _backToLocationsButton;
        private CustomLabel _headerLabel;
        private CustomLabel _messageLabel1;
        private CustomLabel _messageLabel2;
        private CustomButton _buyNowButton;
    }
}
