/*
 * A WinForms panel of VPN client options: connection checkboxes, a protocol choice among six radio
 * buttons, log and account buttons, and a referral line. The constructor builds the controls
 * through InitializeComponent, then swaps in shared MainForm fonts and lines up the referral
 * labels and button from left to right. Settings are read and written through boolean properties
 * and SelectedProtocol, which map straight onto the controls' Checked states. The buttons are
 * exposed as Button properties, and no click handlers are attached here. The auto-detect proxy
 * checkbox is visible only while TCP is selected, kept in step by both the TCP radio's
 * CheckedChanged handler and the SelectedProtocol setter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    public class OptionsPanel : GenericPanel
    {
        // Fields
        private CheckBox _autoConnect;
        private CheckBox _autoDetectProxy;
        private CheckBox _autoStart;
        private CustomRadio _autoRadio;
        private CustomButton _backButton;
        private IContainer components;
        private CustomButton _enterCodeButton;
        private CustomLabel _enterNewCodeLabel;
        private GroupBox _headerLine;
        private CustomLabel _logsLabel;
        private CustomLabel _accountsLabel;
        private CustomRadio _l2tpRadio;
        private CustomRadio _sstpRadio;
        private CustomLabel _optionsLabel;
        private CustomRadio _pptpRadio;
        private CustomLabel _protocolLabel;
        private CustomButton _referFriendsButton;
        private CustomLabel _referFriendsLabel1;
        private CustomLabel _referFriendsLabel3;
        private CustomLabel _referFriendsLabel2;
        private CustomButton _saveLogButton;
        private CustomRadio _tcpRadio;
        private CustomRadio _udpRadio;
        private CheckBox _useOnlyVpnConnection;
        private CheckBox _useVpnDns;
        private CustomButton _viewLogButton;

        // Methods
        public OptionsPanel()
        {
            // Must run first, because every following line uses controls it creates; the fonts it
            // sets are then replaced by the shared MainForm fonts.
            this.InitializeComponent();
            this._autoStart.Font = this._autoConnect.Font = this._useVpnDns.Font = this._useOnlyVpnConnection.Font = MainForm.Font105Bold;
            this._autoRadio.Font = this._udpRadio.Font = this._tcpRadio.Font = this._l2tpRadio.Font = this._sstpRadio.Font = this._pptpRadio.Font = this._autoDetectProxy.Font = MainForm.Font105Bold;
            this._optionsLabel.Font = this._protocolLabel.Font = this._logsLabel.Font = this._accountsLabel.Font = MainForm.Font12;
            this._enterCodeButton.Font = this._saveLogButton.Font = this._viewLogButton.Font = MainForm.Font12;
            this._enterNewCodeLabel.Font = MainForm.Font12;
            this._referFriendsLabel1.Font = this._referFriendsLabel3.Font = MainForm.Font12;
            this._referFriendsLabel2.Font = MainForm.Font12Bold;
            this._backButton.Font = MainForm.Font11;
            // Keeps the button's font family and style but scales its size by MainForm.FontCoeff,
            // so a 12pt font with a coefficient of 1.25 becomes 15pt.
            this._referFriendsButton.Font = new Font(this._referFriendsButton.Font.FontFamily, this._referFriendsButton.Font.Size * MainForm.FontCoeff, this._referFriendsButton.Font.Style);
            // Runs after the font changes, since auto-sized label widths depend on the font. The
            // second label overlaps the first by 2 pixels, the third label sits 2 pixels to the
            // right, and the button sits 8 pixels further. With the first label at Left 22 and
            // width 250, the second starts at 270.
            this._referFriendsLabel2.Left = (this._referFriendsLabel1.Left + this._referFriendsLabel1.Width) - 2;
            this._referFriendsLabel3.Left = (this._referFriendsLabel2.Left + this._referFriendsLabel2.Width) + 2;
            this._referFriendsButton.Left = (this._referFriendsLabel3.Left + this._referFriendsLabel3.Width) + 8;
            // On Windows XP the SSTP radio is hidden, but the SelectedProtocol setter's default
            // branch can still check it.
            this._sstpRadio.Visible = !MainForm.IsWinXp;
        }

        private void tcpRadio_CheckedChanged(object sender, EventArgs e)
        {
            // Shows the proxy checkbox only while TCP is the checked protocol.
            this._autoDetectProxy.Visible = this._tcpRadio.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // components can be null because InitializeComponent never assigns it.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control between SuspendLayout and ResumeLayout. AutoScaleMode is
        /// None, so the panel does no automatic scaling of its own. _autoStart starts hidden.
        /// _useVpnDns and _useOnlyVpnConnection start checked. Only the TCP radio gets an event
        /// handler here.
        /// </summary>
        private void InitializeComponent()
        {
            this._autoDetectProxy = new CheckBox();
            this._headerLine = new GroupBox();
            this._backButton = new CustomButton();
            this._referFriendsLabel3 = new CustomLabel();
            this._enterCodeButton = new CustomButton();
            this._optionsLabel = new CustomLabel();
            this._accountsLabel = new CustomLabel();
            this._logsLabel = new CustomLabel();
            this._enterNewCodeLabel = new CustomLabel();
            this._sstpRadio = new CustomRadio();
            this._l2tpRadio = new CustomRadio();
            this._saveLogButton = new CustomButton();
            this._viewLogButton = new CustomButton();
            this._referFriendsButton = new CustomButton();
            this._tcpRadio = new CustomRadio();
            this._udpRadio = new CustomRadio();
            this._protocolLabel = new CustomLabel();
            this._referFriendsLabel2 = new CustomLabel();
            this._referFriendsLabel1 = new CustomLabel();
            this._autoRadio = new CustomRadio();
            this._pptpRadio = new CustomRadio();
            this._autoConnect = new CheckBox();
            this._autoStart = new CheckBox();
            this._useVpnDns = new CheckBox();
            this._useOnlyVpnConnection = new CheckBox();
            base.SuspendLayout();
            this._autoDetectProxy.AutoSize = true;
            this._autoDetectProxy.ForeColor = Color.Black;
            this._autoDetectProxy.Location = new Point(0x238, 0xb7);
            this._autoDetectProxy.Margin = new Padding(4, 5, 4, 5);
            this._autoDetectProxy.Name = "_autoDetectProxy";
            this._autoDetectProxy.Size = new Size(190, 0x1d);
            this._autoDetectProxy.TabIndex = 5;
            this._autoDetectProxy.Text = "Auto-detect Proxy";
            this._autoDetectProxy.UseVisualStyleBackColor = true;
            this._headerLine.Location = new Point(0x17, 0x20);
            this._headerLine.Name = "_headerLine";
            this._headerLine.Size = new Size(0x2c4, 12);
            this._headerLine.TabIndex = 0x19;
            this._headerLine.TabStop = false;
            this._backButton.BackColor = Color.Transparent;
            this._backButton.ButtonType = CustomButton.BtnType.MediumCyan;
            this._backButton.Font = new Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._backButton.ForeColor = Color.White;
            this._backButton.ImageToTextGap = 4;
            this._backButton.ImageVerticalOffset = 0;
            this._backButton.Location = new Point(0x1b5, 0);
            this._backButton.Margin = new Padding(4, 5, 4, 5);
            this._backButton.Name = "_backButton";
            this._backButton.Size = new Size(0x95, 0x22);
            this._backButton.TabIndex = 0x1f;
            this._backButton.Text = "« Back to locations list";
            this._backButton.UseVisualStyleBackColor = true;
            this._referFriendsLabel3.AutoSize = true;
            this._referFriendsLabel3.EnableShadow = false;
            this._referFriendsLabel3.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._referFriendsLabel3.ForeColor = Color.Black;
            this._referFriendsLabel3.Location = new Point(0x141, 0x1a5);
            this._referFriendsLabel3.Margin = new Padding(4, 0, 4, 0);
            this._referFriendsLabel3.Name = "_referFriendsLabel3";
            this._referFriendsLabel3.ShadowColor = Color.Empty;
            this._referFriendsLabel3.ShadowOffset = 0;
            this._referFriendsLabel3.Size = new Size(0xee, 0x19);
            this._referFriendsLabel3.TabIndex = 0x17;
            this._referFriendsLabel3.Text = "of service for each sign up";
            this._enterCodeButton.AllowDrop = true;
            this._enterCodeButton.BackColor = Color.Transparent;
            this._enterCodeButton.ButtonType = CustomButton.BtnType.MediumGray;
            this._enterCodeButton.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._enterCodeButton.ForeColor = SystemColors.ControlText;
            this._enterCodeButton.ImageToTextGap = 4;
            this._enterCodeButton.ImageVerticalOffset = 0;
            this._enterCodeButton.Location = new Point(0x17, 0x16b);
            this._enterCodeButton.Margin = new Padding(4, 5, 4, 5);
            this._enterCodeButton.Name = "_enterCodeButton";
            this._enterCodeButton.Size = new Size(0x58, 0x23);
            this._enterCodeButton.TabIndex = 0x15;
            this._enterCodeButton.Text = "Activate";
            this._enterCodeButton.UseVisualStyleBackColor = false;
            this._optionsLabel.AutoSize = true;
            this._optionsLabel.EnableShadow = false;
            this._optionsLabel.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
            this._optionsLabel.ForeColor = Color.FromArgb(0x70, 0x70, 0x70);
            this._optionsLabel.Location = new Point(0x17, 8);
            this._optionsLabel.Margin = new Padding(4, 0, 4, 0);
            this._optionsLabel.Name = "_optionsLabel";
            this._optionsLabel.ShadowColor = Color.Empty;
            this._optionsLabel.ShadowOffset = 0;
            this._optionsLabel.Size = new Size(0x52, 0x18);
            this._optionsLabel.TabIndex = 0x12;
            this._optionsLabel.Text = "Options";
            this._accountsLabel.AutoSize = true;
            this._accountsLabel.EnableShadow = false;
            this._accountsLabel.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._accountsLabel.ForeColor = Color.Black;
            this._accountsLabel.Location = new Point(0x15, 0x130);
            this._accountsLabel.Margin = new Padding(4, 0, 4, 0);
            this._accountsLabel.Name = "_accountsLabel";
            this._accountsLabel.ShadowColor = Color.Empty;
            this._accountsLabel.ShadowOffset = 0;
            this._accountsLabel.Size = new Size(110, 0x1d);
            this._accountsLabel.TabIndex = 0x11;
            this._accountsLabel.Text = "Accounts";
            this._logsLabel.AutoSize = true;
            this._logsLabel.EnableShadow = false;
            this._logsLabel.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._logsLabel.ForeColor = Color.Black;
            this._logsLabel.Location = new Point(0x15, 0xdd);
            this._logsLabel.Margin = new Padding(4, 0, 4, 0);
            this._logsLabel.Name = "_logsLabel";
            this._logsLabel.ShadowColor = Color.Empty;
            this._logsLabel.ShadowOffset = 0;
            this._logsLabel.Size = new Size(0x42, 0x1d);
            this._logsLabel.TabIndex = 0x10;
            this._logsLabel.Text = "Logs";
            this._enterNewCodeLabel.AutoSize = true;
            this._enterNewCodeLabel.EnableShadow = false;
            this._enterNewCodeLabel.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._enterNewCodeLabel.ForeColor = Color.Black;
            this._enterNewCodeLabel.Location = new Point(0x16, 0x14d);
            this._enterNewCodeLabel.Margin = new Padding(4, 0, 4, 0);
            this._enterNewCodeLabel.Name = "_enterNewCodeLabel";
            this._enterNewCodeLabel.ShadowColor = Color.Empty;
            this._enterNewCodeLabel.ShadowOffset = 0;
            this._enterNewCodeLabel.Size = new Size(0x345, 0x19);
            this._enterNewCodeLabel.TabIndex = 13;
            this._enterNewCodeLabel.Text = "To use another BrabeZa account on this computer you need to enter a new activation code:";
            this._sstpRadio.AutoSize = true;
            this._sstpRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._sstpRadio.ForeColor = Color.Black;
            this._sstpRadio.Location = new Point(0x191, 0xb7);
            this._sstpRadio.Margin = new Padding(0);
            this._sstpRadio.Name = "_sstpRadio";
            this._sstpRadio.Size = new Size(0x5f, 0x1d);
            this._sstpRadio.TabIndex = 4;
            this._sstpRadio.TabStop = true;
            this._sstpRadio.Text = "SSTP";
            this._sstpRadio.TextAlign = ContentAlignment.BottomLeft;
            this._sstpRadio.UseVisualStyleBackColor = true;
            this._l2tpRadio.AutoSize = true;
            this._l2tpRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._l2tpRadio.ForeColor = Color.Black;
            this._l2tpRadio.Location = new Point(0x111, 0xb7);
            this._l2tpRadio.Margin = new Padding(0);
            this._l2tpRadio.Name = "_l2tpRadio";
            this._l2tpRadio.Size = new Size(0x9e, 0x1d);
            this._l2tpRadio.TabIndex = 3;
            this._l2tpRadio.TabStop = true;
            this._l2tpRadio.Text = "L2TP / IPSec";
            this._l2tpRadio.TextAlign = ContentAlignment.BottomLeft;
            this._l2tpRadio.UseVisualStyleBackColor = true;
            this._saveLogButton.AllowDrop = true;
            this._saveLogButton.BackColor = Color.Transparent;
            this._saveLogButton.ButtonType = CustomButton.BtnType.MediumGray;
            this._saveLogButton.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._saveLogButton.ForeColor = SystemColors.ControlText;
            this._saveLogButton.ImageToTextGap = 4;
            this._saveLogButton.ImageVerticalOffset = 0;
            this._saveLogButton.Location = new Point(0x17, 0xfe);
            this._saveLogButton.Margin = new Padding(4, 5, 4, 5);
            this._saveLogButton.Name = "_saveLogButton";
            this._saveLogButton.Size = new Size(90, 0x23);
            this._saveLogButton.TabIndex = 7;
            this._saveLogButton.Text = "Save log";
            this._saveLogButton.UseVisualStyleBackColor = false;
            this._viewLogButton.AllowDrop = true;
            this._viewLogButton.BackColor = Color.Transparent;
            this._viewLogButton.ButtonType = CustomButton.BtnType.MediumGray;
            this._viewLogButton.Font = new Font("Arial", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0xee);
            this._viewLogButton.ForeColor = SystemColors.ControlText;
            this._viewLogButton.ImageToTextGap = 4;
            this._viewLogButton.ImageVerticalOffset = 0;
            this._viewLogButton.Location = new Point(0x72, 0xfe);
            this._viewLogButton.Margin = new Padding(4, 5, 4, 5);
            this._viewLogButton.Name = "_viewLogButton";
            this._viewLogButton.Size = new Size(90, 0x23);
            this._viewLogButton.TabIndex = 8;
            this._viewLogButton.Text = "View log";
            this._viewLogButton.UseVisualStyleBackColor = false;
            this._referFriendsButton.BackColor = Color.Transparent;
            this._referFriendsButton.ButtonType = CustomButton.BtnType.MediumCyan;
            this._referFriendsButton.Font = new Font("Arial", 12f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
            this._referFriendsButton.ForeColor = Color.White;
            this._referFriendsButton.ImageToTextGap = 4;
            this._referFriendsButton.ImageVerticalOffset = 0;
            this._referFriendsButton.Location = new Point(0x210, 0x1a0);
            this._referFriendsButton.Margin = new Padding(4, 5, 4, 5);
            this._referFriendsButton.Name = "_referFriendsButton";
            this._referFriendsButton.Size = new Size(0x73, 0x22);
            this._referFriendsButton.TabIndex = 11;
            this._referFriendsButton.Text = "Get it now »";
            this._referFriendsButton.UseVisualStyleBackColor = true;
            this._tcpRadio.AutoSize = true;
            this._tcpRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._tcpRadio.ForeColor = Color.Black;
            this._tcpRadio.Location = new Point(0xcb, 0xb7);
            this._tcpRadio.Margin = new Padding(0);
            this._tcpRadio.Name = "_tcpRadio";
            this._tcpRadio.Size = new Size(0x52, 0x1d);
            this._tcpRadio.TabIndex = 2;
            this._tcpRadio.TabStop = true;
            this._tcpRadio.Text = "TCP";
            this._tcpRadio.TextAlign = ContentAlignment.BottomLeft;
            this._tcpRadio.UseVisualStyleBackColor = true;
            this._tcpRadio.CheckedChanged += new EventHandler(this.tcpRadio_CheckedChanged);
            this._udpRadio.AutoSize = true;
            this._udpRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._udpRadio.ForeColor = Color.Black;
            this._udpRadio.Location = new Point(0x85, 0xb7);
            this._udpRadio.Margin = new Padding(0);
            this._udpRadio.Name = "_udpRadio";
            this._udpRadio.Size = new Size(0x52, 0x1d);
            this._udpRadio.TabIndex = 1;
            this._udpRadio.TabStop = true;
            this._udpRadio.Text = "UDP";
            this._udpRadio.TextAlign = ContentAlignment.MiddleRight;
            this._udpRadio.UseVisualStyleBackColor = true;
            this._protocolLabel.AutoSize = true;
            this._protocolLabel.EnableShadow = false;
            this._protocolLabel.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
            this._protocolLabel.ForeColor = Color.Black;
            this._protocolLabel.Location = new Point(0x16, 0x9b);
            this._protocolLabel.Margin = new Padding(4, 0, 4, 0);
            this._protocolLabel.Name = "_protocolLabel";
            this._protocolLabel.ShadowColor = Color.Empty;
            this._protocolLabel.ShadowOffset = 0;
            this._protocolLabel.Size = new Size(0xa6, 0x18);
            this._protocolLabel.TabIndex = 1;
            this._protocolLabel.Text = "Change Protocol";
            this._referFriendsLabel2.AutoSize = true;
            this._referFriendsLabel2.EnableShadow = false;
            this._referFriendsLabel2.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, 0xcc);
            this._referFriendsLabel2.ForeColor = Color.Black;
            this._referFriendsLabel2.Location = new Point(0xe3, 420);
            this._referFriendsLabel2.Margin = new Padding(4, 0, 4, 0);
            this._referFriendsLabel2.Name = "_referFriendsLabel2";
            this._referFriendsLabel2.ShadowColor = Color.Empty;
            this._referFriendsLabel2.ShadowOffset = 0;
            this._referFriendsLabel2.Size = new Size(0x72, 0x19);
            this._referFriendsLabel2.TabIndex = 0x18;
            this._referFriendsLabel2.Text = "free month";
            this._referFriendsLabel1.AutoSize = true;
            this._referFriendsLabel1.EnableShadow = false;
            this._referFriendsLabel1.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._referFriendsLabel1.ForeColor = Color.Black;
            this._referFriendsLabel1.Location = new Point(0x16, 0x1a5);
            this._referFriendsLabel1.Margin = new Padding(4, 0, 4, 0);
            this._referFriendsLabel1.Name = "_referFriendsLabel1";
            this._referFriendsLabel1.ShadowColor = Color.Empty;
            this._referFriendsLabel1.ShadowOffset = 0;
            this._referFriendsLabel1.Size = new Size(250, 0x19);
            this._referFriendsLabel1.TabIndex = 0x16;
            this._referFriendsLabel1.Text = "Refer your friends and get a";
            this._autoRadio.AutoSize = true;
            this._autoRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._autoRadio.ForeColor = Color.Black;
            this._autoRadio.Location = new Point(0x19, 0xb7);
            this._autoRadio.Margin = new Padding(0);
            this._autoRadio.Name = "_autoRadio";
            this._autoRadio.Size = new Size(0x80, 0x1d);
            this._autoRadio.TabIndex = 30;
            this._autoRadio.TabStop = true;
            this._autoRadio.Text = "Automatic";
            this._autoRadio.TextAlign = ContentAlignment.MiddleRight;
            this._autoRadio.UseVisualStyleBackColor = true;
            this._pptpRadio.AutoSize = true;
            this._pptpRadio.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this._pptpRadio.ForeColor = Color.Black;
            this._pptpRadio.Location = new Point(0x1dd, 0xb7);
            this._pptpRadio.Margin = new Padding(0);
            this._pptpRadio.Name = "_pptpRadio";
            this._pptpRadio.Size = new Size(0x5d, 0x1d);
            this._pptpRadio.TabIndex = 0x20;
            this._pptpRadio.TabStop = true;
            this._pptpRadio.Text = "PPTP";
            this._pptpRadio.TextAlign = ContentAlignment.BottomLeft;
            this._pptpRadio.UseVisualStyleBackColor = true;
            this._autoConnect.AutoSize = true;
            this._autoConnect.ForeColor = Color.Black;
            this._autoConnect.Location = new Point(0x17, 0x43);
            this._autoConnect.Margin = new Padding(4, 5, 4, 5);
            this._autoConnect.Name = "_autoConnect";
            this._autoConnect.Size = new Size(0x2a5, 0x1d);
            this._autoConnect.TabIndex = 0x21;
            this._autoConnect.Text = "When starting BrabeZa, automatically connect to the last used location";
            this._autoConnect.UseVisualStyleBackColor = true;
            this._autoStart.AutoSize = true;
            this._autoStart.ForeColor = Color.Black;
            this._autoStart.Location = new Point(0x14f, 0x5c);
            this._autoStart.Margin = new Padding(4, 5, 4, 5);
            this._autoStart.Name = "_autoStart";
            this._autoStart.Size = new Size(0x117, 0x1d);
            this._autoStart.TabIndex = 0x22;
            this._autoStart.Text = "Start automatically after boot";
            this._autoStart.UseVisualStyleBackColor = true;
            this._autoStart.Visible = false;
            this._useVpnDns.AutoSize = true;
            this._useVpnDns.Checked = true;
            this._useVpnDns.CheckState = CheckState.Checked;
            this._useVpnDns.ForeColor = Color.Black;
            this._useVpnDns.Location = new Point(0x17, 0x5c);
            this._useVpnDns.Margin = new Padding(4, 5, 4, 5);
            this._useVpnDns.Name = "_useVpnDns";
            this._useVpnDns.Size = new Size(0x16b, 0x1d);
            this._useVpnDns.TabIndex = 0x23;
            this._useVpnDns.Text = "Only use DNS servers set by the VPN";
            this._useVpnDns.UseVisualStyleBackColor = true;
            this._useOnlyVpnConnection.AutoSize = true;
            this._useOnlyVpnConnection.Checked = true;
            this._useOnlyVpnConnection.CheckState = CheckState.Checked;
            this._useOnlyVpnConnection.ForeColor = Color.Black;
            this._useOnlyVpnConnection.Location = new Point(0x17, 0x75);
            this._useOnlyVpnConnection.Margin = new Padding(4, 5, 4, 5);
            this._useOnlyVpnConnection.Name = "_useOnlyVpnConnection";
            this._useOnlyVpnConnection.Size = new Size(0x250, 0x1d);
            this._useOnlyVpnConnection.TabIndex = 0x24;
            this._useOnlyVpnConnection.Text = "While connected to the VPN, prevent any non-VPN connections.";
            this._useOnlyVpnConnection.UseVisualStyleBackColor = true;
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.BackgroundImageLayout = ImageLayout.None;
            base.Controls.Add(this._useOnlyVpnConnection);
            base.Controls.Add(this._useVpnDns);
            base.Controls.Add(this._autoStart);
            base.Controls.Add(this._autoConnect);
            base.Controls.Add(this._pptpRadio);
            base.Controls.Add(this._backButton);
            base.Controls.Add(this._autoRadio);
            base.Controls.Add(this._referFriendsLabel3);
            base.Controls.Add(this._enterCodeButton);
            base.Controls.Add(this._optionsLabel);
            base.Controls.Add(this._accountsLabel);
            base.Controls.Add(this._logsLabel);
            base.Controls.Add(this._enterNewCodeLabel);
            base.Controls.Add(this._sstpRadio);
            base.Controls.Add(this._l2tpRadio);
            base.Controls.Add(this._saveLogButton);
            base.Controls.Add(this._viewLogButton);
            base.Controls.Add(this._autoDetectProxy);
            base.Controls.Add(this._referFriendsButton);
            base.Controls.Add(this._tcpRadio);
            base.Controls.Add(this._udpRadio);
            base.Controls.Add(this._protocolLabel);
            base.Controls.Add(this._referFriendsLabel2);
            base.Controls.Add(this._referFriendsLabel1);
            base.Controls.Add(this._headerLine);
            this.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0xcc);
            this.ForeColor = Color.Transparent;
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "OptionsPanel";
            base.Size = new Size(0x2f1, 510);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        // Properties
        public bool AutoStart
        {
            get
            {
                return this._autoStart.Checked;
            }
            set
            {
                this._autoStart.Checked = value;
            }
        }

        public bool AutoConnect
        {
            get
            {
                return this._autoConnect.Checked;
            }
            set
            {
                this._autoConnect.Checked = value;
            }
        }

        public bool UseVpnDns
        {
            get
            {
                return this._useVpnDns.Checked;
            }
            set
            {
                this._useVpnDns.Checked = value;
            }
        }

        public bool UseOnlyVpnConnection
        {
            get
            {
                return this._useOnlyVpnConnection.Checked;
            }
            set
            {
                this._useOnlyVpnConnection.Checked = value;
            }
        }

        public bool AutoDetectProxy
        {
            get
            {
                return this._autoDetectProxy.Checked;
            }
            set
            {
                this._autoDetectProxy.Checked = value;
            }
        }

        public ServerProtocol SelectedProtocol
        {
            get
            {
                // Checks the radios in a fixed order, and the first checked one decides the
                // result. If none of these five is checked, including when no radio is checked at
                // all, the result is sstp.
                if (this._tcpRadio.Checked)
                {
                    return ServerProtocol.tcp;
                }
                if (this._udpRadio.Checked)
                {
                    return ServerProtocol.udp;
                }
                if (this._l2tpRadio.Checked)
                {
                    return ServerProtocol.l2tp_ipsec;
                }
                if (this._pptpRadio.Checked)
                {
                    return ServerProtocol.pptp_ipsec;
                }
                if (this._autoRadio.Checked)
                {
                    return ServerProtocol.auto;
                }
                return ServerProtocol.sstp;
            }
            set
            {
                // Any value without its own case, sstp included, checks the SSTP radio.
                switch (value)
                {
                    case ServerProtocol.udp:
                        this._udpRadio.Checked = true;
                        break;
                    case ServerProtocol.tcp:
                        this._tcpRadio.Checked = true;
                        break;
                    case ServerProtocol.l2tp_ipsec:
                        this._l2tpRadio.Checked = true;
                        break;
                    case ServerProtocol.pptp_ipsec:
                        this._pptpRadio.Checked = true;
                        break;
                    case ServerProtocol.auto:
                        this._autoRadio.Checked = true;
                        break;
                    default:
                        this._sstpRadio.Checked = true;
                        break;
                }
                // Sets the proxy checkbox's visibility directly from the value rather than relying
                // on the TCP radio's CheckedChanged event.
                this._autoDetectProxy.Visible = value == ServerProtocol.tcp;
            }
        }

        /// <summary>
        /// This and the following button properties return the custom buttons typed as plain
        /// Button.
        /// </summary>
        public Button BackButton
        {
            get
            {
                return this._backButton;
            }
        }

        public Button EnterCodeButton
        {
            get
            {
                return this._enterCodeButton;
            }
        }

        public Button ReferFriendButton
        {
            get
            {
                return this._referFriendsButton;
            }
        }

        public Button SaveLogButton
        {
            get
            {
                return this._saveLogButton;
            }
        }

        public Button ShowLogButton
        {
            get
            {
                return this._viewLogButton;
            }
        }
    }
}
