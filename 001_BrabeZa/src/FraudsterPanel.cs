/*
 * Displays a fixed account-problem screen: an error image, a red header and a long message read
 * from the panel's resource file, with header and message fonts replaced after layout by shared
 * MainForm fonts.
 */
using System.Windows.Forms;

namespace BrabeZa
{
    public class FraudsterPanel : GenericPanel
    {
        System.ComponentModel.IContainer components = null;

        public FraudsterPanel():base()
        {
            InitializeComponent();
            _headerLabel.Font = MainForm.Font17;
            _messageLabel.Font = MainForm.Font14;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only on explicit disposal, then always lets the
            // base class release its controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FraudsterPanel));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._messageLabel = new CustomLabel();
            this._headerLabel = new CustomLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrabeZa.Resource.BigError;
            this.pictureBox1.Location = new System.Drawing.Point(336, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(85, 97);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // _messageLabel
            // 
            this._messageLabel.AutoSize = true;
            this._messageLabel.EnableShadow = false;
            this._messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._messageLabel.Location = new System.Drawing.Point(136, 169);
            this._messageLabel.MaximumSize = new System.Drawing.Size(525, 0);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel.ShadowOffset = 0;
            this._messageLabel.Size = new System.Drawing.Size(517, 192);
            this._messageLabel.TabIndex = 17;
            this._messageLabel.Text = resources.GetString("_messageLabel.Text");
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.EnableShadow = false;
            this._headerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 17.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._headerLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._headerLabel.Location = new System.Drawing.Point(197, 117);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.ShadowColor = System.Drawing.Color.Empty;
            this._headerLabel.ShadowOffset = 0;
            this._headerLabel.Size = new System.Drawing.Size(403, 29);
            this._headerLabel.TabIndex = 0;
            this._headerLabel.Text = "There\'s a Problem with your Account";
            // 
            // FraudsterPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::BrabeZa.Resource.FraudsterPanelBack;
            this.Controls.Add(this._messageLabel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._headerLabel);
            this.Name = "FraudsterPanel";
            this.Size = new System.Drawing.Size(753, 480);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CustomLabel _headerLabel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CustomLabel _messageLabel;
    }
}
