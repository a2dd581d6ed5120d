/*
 * Progress screen shown while a connection is torn down or a connection attempt is cancelled. The
 * constructor builds the designer layout, then swaps in shared scaled fonts from MainForm. Callers
 * on any thread push the server location, its flag and the current stage through the two setters
 * and SetControls. Each of these re-runs itself on the UI thread through Invoke before touching a
 * control. The disconnect button is created hidden and disabled.
 */
using System.Windows.Forms;

namespace BrabeZa
{
    public class DisconnectingPanel : GenericPanel
    {
        /// <summary>
        /// Nine spaces added to every status text. The state label auto-sizes and draws its image
        /// at the top-right, so this padding widens the label to leave room for that image beside
        /// the words.
        /// </summary>
        private const string _spinnerPlaceholder = "         ";

        System.ComponentModel.IContainer components = null;

        public DisconnectingPanel():base()
        {
            InitializeComponent();

            _stateLabel.Font = MainForm.Font17Bold;
            _locationLabel.Font = MainForm.Font12;

            // Rebuilds the font at the designer size times MainForm.FontCoeff, keeping family and
            // style; a coefficient of 1.2 would turn the 11.25pt designer font into 13.5pt.
            _disconnectButton.Font = new System.Drawing.Font(_disconnectButton.Font.FontFamily, _disconnectButton.Font.Size * MainForm.FontCoeff, _disconnectButton.Font.Style);
            _referYourFriendButton.Font = new System.Drawing.Font(_referYourFriendButton.Font.FontFamily, _referYourFriendButton.Font.Size * MainForm.FontCoeff, _referYourFriendButton.Font.Style);
        }
        public System.Drawing.Image CountryImage
        {
            set
            {
                if (InvokeRequired)
                {
                    // Invoke blocks until the UI thread has re-run this setter, where
                    // InvokeRequired is false and the image is assigned.
                    Invoke(new MethodInvoker(() => { CountryImage = value; }));
                    return;
                }
                countryImage.Image = value;
            }
        }
        public string ServerLocation
        {
            set
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => { ServerLocation = value; }));
                    return;
                }
                _locationLabel.Text = value;
            }
        }

        public void SetControls(EConnectStage source)
        {
            if (pictureBox1.InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { SetControls(source); }));
                return;
            }

            // Only the cancel stage gets its own globe and wording; every other stage, including
            // unlisted values, shows BigGlobe and the Disconnecting text.
            switch (source)
            {
                case EConnectStage.DisconnectFromConnectingCancel:
                    pictureBox1.Image = Resource.connglobe;
                    _stateLabel.Text = string.Format("Cancel connecting...{0}", _spinnerPlaceholder);
                    break;
                default:
                    pictureBox1.Image = Resource.BigGlobe;

                    _stateLabel.Text = string.Format("Disconnecting...{0}", _spinnerPlaceholder);
                    break;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The container is released only on explicit disposal; on the finalizer path only the
            // base cleanup runs.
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this._locationLabel = new CustomLabel();
            this.countryImage = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._referYourFriendButton = new CustomButton();
            this._disconnectButton = new CustomButton();
            this._stateLabel = new CustomLabel();
            this.customButton2 = new CustomButton();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countryImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this._locationLabel);
            this.flowLayoutPanel1.Controls.Add(this.countryImage);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(270, 240);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(256, 24);
            this.flowLayoutPanel1.TabIndex = 31;
            // 
            // _locationLabel
            // 
            this._locationLabel.AutoSize = true;
            this._locationLabel.EnableShadow = false;
            this._locationLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._locationLabel.Location = new System.Drawing.Point(3, 0);
            this._locationLabel.Name = "_locationLabel";
            this._locationLabel.ShadowColor = System.Drawing.Color.Empty;
            this._locationLabel.ShadowOffset = 0;
            this._locationLabel.Size = new System.Drawing.Size(126, 17);
            this._locationLabel.TabIndex = 3;
            this._locationLabel.Text = "from SanFrancisco";
            // 
            // countryImage
            // 
            this.countryImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.countryImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.countryImage.Image = global::BrabeZa.Resource.us;
            this.countryImage.Location = new System.Drawing.Point(132, 3);
            this.countryImage.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.countryImage.Name = "countryImage";
            this.countryImage.Size = new System.Drawing.Size(18, 13);
            this.countryImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.countryImage.TabIndex = 4;
            this.countryImage.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::BrabeZa.Resource.BigGlobe;
            this.pictureBox1.Location = new System.Drawing.Point(313, 44);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(139, 138);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 26;
            this.pictureBox1.TabStop = false;
            // 
            // _referYourFriendButton
            // 
            this._referYourFriendButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._referYourFriendButton.BackColor = System.Drawing.Color.Transparent;
            this._referYourFriendButton.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this._referYourFriendButton.Font = new System.Drawing.Font("Arial", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._referYourFriendButton.ForeColor = System.Drawing.Color.White;
            this._referYourFriendButton.ImageToTextGap = 4;
            this._referYourFriendButton.ImageVerticalOffset = 0;
            this._referYourFriendButton.Location = new System.Drawing.Point(188, 417);
            this._referYourFriendButton.Name = "_referYourFriendButton";
            this._referYourFriendButton.Size = new System.Drawing.Size(379, 45);
            this._referYourFriendButton.TabIndex = 28;
            this._referYourFriendButton.Text = "Refer your friends and get FREE service >>";
            this._referYourFriendButton.UseVisualStyleBackColor = true;
            // 
            // _disconnectButton
            // 
            this._disconnectButton.BackColor = System.Drawing.Color.Transparent;
            this._disconnectButton.ButtonType = BrabeZa.CustomButton.BtnType.MediumGray;
            this._disconnectButton.Enabled = false;
            this._disconnectButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._disconnectButton.ForeColor = System.Drawing.Color.White;
            this._disconnectButton.ImageToTextGap = 4;
            this._disconnectButton.ImageVerticalOffset = 0;
            this._disconnectButton.Location = new System.Drawing.Point(326, 303);
            this._disconnectButton.Name = "_disconnectButton";
            this._disconnectButton.Size = new System.Drawing.Size(124, 35);
            this._disconnectButton.TabIndex = 27;
            this._disconnectButton.Text = "Disconnect";
            this._disconnectButton.UseVisualStyleBackColor = true;
            this._disconnectButton.Visible = false;
            // 
            // _stateLabel
            // 
            this._stateLabel.AutoSize = true;
            this._stateLabel.EnableShadow = false;
            this._stateLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._stateLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(34)))), ((int)(((byte)(34)))), ((int)(((byte)(34)))));
            this._stateLabel.Image = global::BrabeZa.Resource.roller;
            this._stateLabel.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this._stateLabel.Location = new System.Drawing.Point(270, 196);
            this._stateLabel.MinimumSize = new System.Drawing.Size(0, 32);
            this._stateLabel.Name = "_stateLabel";
            this._stateLabel.ShadowColor = System.Drawing.Color.Empty;
            this._stateLabel.ShadowOffset = 0;
            this._stateLabel.Size = new System.Drawing.Size(237, 32);
            this._stateLabel.TabIndex = 25;
            this._stateLabel.Text = "Disconnecting...         ";
            this._stateLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // customButton2
            // 
            this.customButton2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.customButton2.BackColor = System.Drawing.Color.Transparent;
            this.customButton2.ButtonType = BrabeZa.CustomButton.BtnType.Green;
            this.customButton2.Font = new System.Drawing.Font("Arial", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.customButton2.ImageToTextGap = 4;
            this.customButton2.ImageVerticalOffset = 0;
            this.customButton2.Location = new System.Drawing.Point(81, 497);
            this.customButton2.Name = "customButton2";
            this.customButton2.Size = new System.Drawing.Size(591, 45);
            this.customButton2.TabIndex = 18;
            this.customButton2.Text = "Refer your friends and get FREE service >>";
            this.customButton2.UseVisualStyleBackColor = true;
            // 
            // DisconnectingPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::BrabeZa.Resource.connectedBack;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this._referYourFriendButton);
            this.Controls.Add(this._disconnectButton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this._stateLabel);
            this.Controls.Add(this.customButton2);
            this.Name = "DisconnectingPanel";
            this.Size = new System.Drawing.Size(753, 480);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.countryImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private CustomButton customButton2;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private CustomLabel _locationLabel;
        private System.Windows.Forms.PictureBox countryImage;
        private CustomButton _referYourFriendButton;
        private CustomButton _disconnectButton;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CustomLabel _stateLabel;
    }
}
