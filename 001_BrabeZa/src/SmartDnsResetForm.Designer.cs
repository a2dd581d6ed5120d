namespace BrabeZa
{
    public partial class SmartDnsResetForm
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
            this.SuspendLayout();
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel1.Location = new System.Drawing.Point(37, 23);
            this._messageLabel1.MaximumSize = new System.Drawing.Size(385, 50);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(370, 40);
            this._messageLabel1.TabIndex = 2;
            this._messageLabel1.Text = "Video Streaming Optimizer has turned off because DNS settings have been changed manually.";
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
this._okButton.Location = new System.Drawing.Point(140, 90);
this._okButton.Name = "_okButton";
this._okButton.Size = new System.Drawing.Size(164, 29);
this._okButton.TabIndex = 1;
this._okButton.Text = "OK";
this._okButton.UseVisualStyleBackColor = false;
// 
// SmartDnsResetForm
// 
this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
this.BackColor = System.Drawing.Color.White;
this.ClientSize = new System.Drawing.Size(444, 142);
this.Controls.Add(this._messageLabel1);
this.Controls.Add(this._okButton);
this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
this.KeyPreview = true;
this.MaximizeBox = false;
this.MinimizeBox = false;
this.Name = "SmartDnsResetForm";
this.ShowInTaskbar = false;
this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
this.Text = "Warning";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CustomButton _okButton;
        private CustomLabel _messageLabel1;
    }
}
