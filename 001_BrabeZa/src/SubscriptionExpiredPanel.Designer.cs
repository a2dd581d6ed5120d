namespace BrabeZa
{
    partial class SubscriptionExpiredPanel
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
            this._buyNewSubscriptionButton = new BrabeZa.CustomButton();
            this._headerLabel = new BrabeZa.CustomLabel();
            this._messageLabel1 = new BrabeZa.CustomLabel();
            this._messageLabel2 = new BrabeZa.CustomLabel();
            this._enterActivationCodeButton = new BrabeZa.CustomButton();
            this.SuspendLayout();
            // 
            // _buyNewSubscriptionButton
            // 
            this._buyNewSubscriptionButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._buyNewSubscriptionButton.BackColor = System.Drawing.Color.Transparent;
            this._buyNewSubscriptionButton.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this._buyNewSubscriptionButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._buyNewSubscriptionButton.ImageToTextGap = 4;
            this._buyNewSubscriptionButton.ImageVerticalOffset = 0;
            this._buyNewSubscriptionButton.Location = new System.Drawing.Point(246, 156);
            this._buyNewSubscriptionButton.Name = "_buyNewSubscriptionButton";
            this._buyNewSubscriptionButton.Size = new System.Drawing.Size(260, 45);
            this._buyNewSubscriptionButton.TabIndex = 8;
            this._buyNewSubscriptionButton.Text = "Buy a New Subscription Now >>";
            this._buyNewSubscriptionButton.UseVisualStyleBackColor = true;
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.EnableShadow = false;
            this._headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 17.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._headerLabel.ForeColor = System.Drawing.Color.Red;
            this._headerLabel.Location = new System.Drawing.Point(231, 77);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.ShadowColor = System.Drawing.Color.Empty;
            this._headerLabel.ShadowOffset = 0;
            this._headerLabel.Size = new System.Drawing.Size(413, 33);
            this._headerLabel.TabIndex = 7;
            this._headerLabel.Text = "Your Subscription Has Expired";
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel1.Location = new System.Drawing.Point(250, 125);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(352, 29);
            this._messageLabel1.TabIndex = 9;
            this._messageLabel1.Text = "It's easy to get connected again.";
            // 
            // _messageLabel2
            // 
            this._messageLabel2.AutoSize = true;
            this._messageLabel2.EnableShadow = false;
            this._messageLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel2.Location = new System.Drawing.Point(226, 223);
            this._messageLabel2.MaximumSize = new System.Drawing.Size(350, 0);
            this._messageLabel2.Name = "_messageLabel2";
            this._messageLabel2.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel2.ShadowOffset = 0;
            this._messageLabel2.Size = new System.Drawing.Size(325, 87);
            this._messageLabel2.TabIndex = 10;
            this._messageLabel2.Text = "If you already have a new subscription, please enter its activation code";
            // 
            // _enterActivationCodeButton
            // 
            this._enterActivationCodeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._enterActivationCodeButton.BackColor = System.Drawing.Color.Transparent;
            this._enterActivationCodeButton.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this._enterActivationCodeButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._enterActivationCodeButton.ImageToTextGap = 4;
            this._enterActivationCodeButton.ImageVerticalOffset = 0;
            this._enterActivationCodeButton.Location = new System.Drawing.Point(246, 278);
            this._enterActivationCodeButton.Name = "_enterActivationCodeButton";
            this._enterActivationCodeButton.Size = new System.Drawing.Size(260, 45);
            this._enterActivationCodeButton.TabIndex = 11;
            this._enterActivationCodeButton.Text = "Enter a New Activation Code >>";
            this._enterActivationCodeButton.UseVisualStyleBackColor = true;
            // 
            // SubscriptionExpiredPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::BrabeZa.Resource.connectedBack;
            this.Controls.Add(this._enterActivationCodeButton);
            this.Controls.Add(this._messageLabel2);
            this.Controls.Add(this._messageLabel1);
            this.Controls.Add(this._buyNewSubscriptionButton);
            this.Controls.Add(this._headerLabel);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "SubscriptionExpiredPanel";
            this.Size = new System.Drawing.Size(753, 480);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CustomButton _buyNewSubscriptionButton;
        private CustomLabel _headerLabel;
        private CustomLabel _messageLabel1;
        private CustomLabel _messageLabel2;
        private CustomButton _enterActivationCodeButton;
    }
}
