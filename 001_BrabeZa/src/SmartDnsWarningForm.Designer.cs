namespace BrabeZa
{
    public partial class SmartDnsWarningForm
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
            this._messageLabel1 = new BrabeZa.CustomLabel();
            this._okButton = new BrabeZa.CustomButton();
            this._messageLabel2 = new BrabeZa.CustomLabel();
            this._notShowAgain = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel1.Location = new System.Drawing.Point(32, 23);
            this._messageLabel1.MaximumSize = new System.Drawing.Size(385, 50);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(381, 20);
            this._messageLabel1.TabIndex = 2;
            this._messageLabel1.Text = "Close and reopen all your web browser windows now.";
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this._okButton.BackColor = System.Drawing.Color.Transparent;
            this._okButton.ButtonType = BrabeZa.CustomButton.BtnType.SmallGreen;
            this._okButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._okButton.ForeColor = System.Drawing.Color.White;
            this._okButton.ImageToTextGap = 4;
            this._okButton.ImageVerticalOffset = 0;
            this._okButton.Location = new System.Drawing.Point(140, 157);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(164, 29);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = false;
            // 
            // _messageLabel2
            // 
            this._messageLabel2.AutoSize = true;
            this._messageLabel2.EnableShadow = false;
            this._messageLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel2.Location = new System.Drawing.Point(32, 63);
            this._messageLabel2.MaximumSize = new System.Drawing.Size(385, 50);
            this._messageLabel2.Name = "_messageLabel2";
            this._messageLabel2.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel2.ShadowOffset = 0;
            this._messageLabel2.Size = new System.Drawing.Size(376, 20);
            this._messageLabel2.TabIndex = 3;
            this._messageLabel2.Text = "This is necessary to successfully enable this feature.";
            // 
            // _notShowAgain
            // 
            this._notShowAgain.AutoSize = true;
            this._notShowAgain.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._notShowAgain.ForeColor = System.Drawing.SystemColors.ControlText;
            this._notShowAgain.Location = new System.Drawing.Point(38, 108);
            this._notShowAgain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this._notShowAgain.Name = "_notShowAgain";
            this._notShowAgain.Size = new System.Drawing.Size(200, 22);
            this._notShowAgain.TabIndex = 6;
            this._notShowAgain.Text = "Don’t show this alert again";
            this._notShowAgain.UseVisualStyleBackColor = true;
            this._notShowAgain.Visible = false;
            // 
            // SmartDnsWarningForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(444, 209);
            this.Controls.Add(this._notShowAgain);
            this.Controls.Add(this._messageLabel2);
            this.Controls.Add(this._messageLabel1);
            this.Controls.Add(this._okButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmartDnsWarningForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Close and Reopen All Web Browsers Now";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SmartDnsWarningForm_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CustomButton _okButton;
        private CustomLabel _messageLabel1;
        private CustomLabel _messageLabel2;
        private System.Windows.Forms.CheckBox _notShowAgain;
    }
}
