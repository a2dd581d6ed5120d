/*
 * Builds the form's controls, tray icon and menu, the RAS phone book, dialer and watcher with
 * their handlers, and frees the container and tray icon when the form is disposed.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DotRas;

namespace BrabeZa
{
    public partial class MainForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
                // Mono's NotifyIcon(IContainer) does not join the container, and a tray icon left
                // to its finalizer hangs the exit.
                systrayIcon.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            systrayIcon = new NotifyIcon(components);
            systrayMenuStrip = new ContextMenuStrip(components);
            openToolStripMenuItem = new ToolStripMenuItem();
            closeToolStripMenuItem = new ToolStripMenuItem();
            phoneBook = new RasPhoneBook(components);
            rasDialer = new RasDialer(components);
            rasConnectionWatcher = new RasConnectionWatcher(components);
            _userMessageLabel = new Label();
            _speedTestLabel = new Label();
            _userMessageButton = new CustomButton();
            _facebookBrowser = new FacebookBrowserCtrl(components);
            likeButton = new ImageButton();
            optionsButton = new ImageButton();
            cardLayoutPanel = new CardLayoutPanel();
            systrayMenuStrip.SuspendLayout();
            ((ISupportInitialize)(rasConnectionWatcher)).BeginInit();
            SuspendLayout();
            systrayIcon.ContextMenuStrip = systrayMenuStrip;
            systrayIcon.Text = @"BrabeZa";
            systrayIcon.MouseClick += new MouseEventHandler(SystrayIcon_MouseClick);
            systrayIcon.MouseDoubleClick += new MouseEventHandler(SystrayIcon_MouseDoubleClick);
            systrayMenuStrip.Items.AddRange(new ToolStripItem[] {
            openToolStripMenuItem,
            closeToolStripMenuItem});
            systrayMenuStrip.Name = "systrayMenuStrip";
            systrayMenuStrip.Size = new Size(168, 48);
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(167, 22);
            openToolStripMenuItem.Text = @"Open BrabeZa";
            openToolStripMenuItem.Click += new System.EventHandler(OpenToolStripMenuItem_Click);
            closeToolStripMenuItem.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            closeToolStripMenuItem.Size = new Size(167, 22);
            closeToolStripMenuItem.Text = @"Exit";
            closeToolStripMenuItem.Click += new System.EventHandler(CloseToolStripMenuItem_Click);
            rasDialer.Credentials = null;
            rasDialer.EapOptions = new RasEapOptions(false, false, false);
            rasDialer.Options = new RasDialOptions(false, false,
                                false, false, false, false,
                                false, false, false, false, false);
            rasDialer.StateChanged += RasDialer_StateChanged;
            rasDialer.DialCompleted += new System.EventHandler<DialCompletedEventArgs>(RasDialer_DialCompleted);
            rasDialer.Error += new System.EventHandler<System.IO.ErrorEventArgs>(RasDialer_Error);
            rasConnectionWatcher.EnableRaisingEvents = true;
            rasConnectionWatcher.Handle = null;
            rasConnectionWatcher.Connected += new System.EventHandler<RasConnectionEventArgs>(RasConnectionWatcher_Connected);
            rasConnectionWatcher.Disconnected += new System.EventHandler<RasConnectionEventArgs>(RasConnectionWatcher_Disconnected);
            rasConnectionWatcher.Error += new System.EventHandler<System.IO.ErrorEventArgs>(RasConnectionWatcher_Error);
            _userMessageLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _userMessageLabel.AutoSize = true;
            _userMessageLabel.BackColor = Color.Transparent;
            _userMessageLabel.Font = new Font("Microsoft Sans Serif", 10F);
            _userMessageLabel.ForeColor = Color.White;
            _userMessageLabel.Location = new Point(260, 17);
            _userMessageLabel.MaximumSize = new Size(350, 0);
            _userMessageLabel.Name = "_userMessageLabel";
            _userMessageLabel.RightToLeft = RightToLeft.No;
            _userMessageLabel.Size = new Size(99, 17);
            _userMessageLabel.TabIndex = 30;
            _userMessageLabel.Text = @"User message";
            _userMessageLabel.Visible = false;
            _speedTestLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            _speedTestLabel.AutoSize = true;
            _speedTestLabel.BackColor = Color.Transparent;
            _speedTestLabel.Font = new Font("Arial", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            _speedTestLabel.ForeColor = Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(8)))), ((int)(((byte)(27)))));
            _speedTestLabel.Location = new Point(607, 66);
            _speedTestLabel.Name = "_speedTestLabel";
            _speedTestLabel.Size = new Size(134, 24);
            _speedTestLabel.TabIndex = 32;
            _speedTestLabel.Text = @"Speed Tests";
            _userMessageButton.BackColor = Color.Transparent;
            _userMessageButton.ButtonType = CustomButton.BtnType.SmallGreen;
            _userMessageButton.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            _userMessageButton.ForeColor = Color.White;
            _userMessageButton.ImageToTextGap = 4;
            _userMessageButton.ImageVerticalOffset = 0;
            _userMessageButton.Location = new Point(623, 9);
            _userMessageButton.Name = "_userMessageButton";
            _userMessageButton.Size = new Size(123, 29);
            _userMessageButton.TabIndex = 31;
            _userMessageButton.Text = @"Msg button";
            _userMessageButton.UseVisualStyleBackColor = false;
            _userMessageButton.Visible = false;
            _userMessageButton.Click += new System.EventHandler(UserMsgButton_Click);
            _facebookBrowser.Location = new Point(320, 750);
            _facebookBrowser.MinimumSize = new Size(20, 20);
            _facebookBrowser.Name = "facebookBrowser";
            _facebookBrowser.ScrollBarsEnabled = false;
            _facebookBrowser.Size = new Size(112, 28);
            _facebookBrowser.TabIndex = 29;
            likeButton.ActiveImg = Resource.facebookButton;
            likeButton.AutoSize = true;
            likeButton.BackColor = Color.Transparent;
            likeButton.CornerRadius = 5;
            likeButton.DisabledImage = Resource.facebookDisabled;
            likeButton.HoverImage = Resource.facebookButtonH;
            likeButton.Location = new Point(600, 63);
            likeButton.Name = "likeButton";
            likeButton.PressedImage = Resource.facebookButtonP;
            likeButton.Size = new Size(141, 26);
            likeButton.TabIndex = 28;
            likeButton.UseCompatibleTextRendering = true;
            likeButton.UseVisualStyleBackColor = false;
            likeButton.Visible = false;
            likeButton.Click += new System.EventHandler(LikeButton_Click);
            optionsButton.ActiveImg = Resource.CfgBtnNormal;
            optionsButton.AutoSize = true;
            optionsButton.BackColor = Color.Transparent;
            optionsButton.CornerRadius = 5;
            optionsButton.DisabledImage = Resource.CfgBtnDisabled;
            optionsButton.HoverImage = Resource.CfgBtnHovered;
            optionsButton.Location = new Point(651, 61);
            optionsButton.Name = "optionsButton";
            optionsButton.PressedImage = Resource.CfgBtnHovered;
            optionsButton.Size = new Size(90, 30);
            optionsButton.TabIndex = 2;
            optionsButton.Text = @"configButton";
            optionsButton.UseCompatibleTextRendering = true;
            optionsButton.UseVisualStyleBackColor = false;
            optionsButton.Click += new System.EventHandler(OptionsButton_Click);
            cardLayoutPanel.BackColor = Color.Transparent;
            cardLayoutPanel.Location = new Point(0, 101);
            cardLayoutPanel.Name = "cardLayoutPanel";
            cardLayoutPanel.Size = new Size(753, 510);
            cardLayoutPanel.TabIndex = 0;
            AutoScaleMode = AutoScaleMode.None;
            BackColor = SystemColors.ActiveCaptionText;
            BackgroundImage = Resource.backgorund3;
            BackgroundImageLayout = ImageLayout.None;
            ClientSize = new Size(753, 622);
            Controls.Add(_speedTestLabel);
            Controls.Add(_userMessageButton);
            Controls.Add(_userMessageLabel);
            Controls.Add(_facebookBrowser);
            Controls.Add(likeButton);
            Controls.Add(optionsButton);
            Controls.Add(cardLayoutPanel);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "MainForm";
            Text = "BrabeZa";
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            FormClosed += new FormClosedEventHandler(MainForm_FormClosed);
            Load += new System.EventHandler(MainForm_Load);
            systrayMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)(rasConnectionWatcher)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
