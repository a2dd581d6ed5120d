/*
 * A fixed troubleshooting panel made of bulleted CustomLabel lines, with shadows turned off, and a
 * support email shown in a read-only, borderless text box so it can be selected. Clicking the
 * email opens a mail link with a preset subject. A Copy menu item copies the selected part of it
 * to the clipboard. At run time the designer fonts are replaced with shared fonts from MainForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
    public class DefaultErrorMessage : GenericPanel
    {
        private IContainer components;
        private CustomLabel _messageLabel4;
        private TextBox _emailLabel;
        private CustomLabel _messageLabel3;
        private CustomLabel _messageLabel2;
        private CustomLabel _messageLabel1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private CustomLabel _messageLabel5;

        public DefaultErrorMessage()
        {
            InitializeComponent();

            _messageLabel1.Font = _messageLabel2.Font = _messageLabel3.Font = _messageLabel4.Font = _messageLabel5.Font = MainForm.Font14;
            // On Windows 7 or XP the email box gets Font132 and moves down one pixel. Other
            // systems use Font14, the same font as the labels.
            if(MainForm.IsWin7 || MainForm.IsWinXp)
            {
                _emailLabel.Font = MainForm.Font132;
                _emailLabel.Location = new System.Drawing.Point(_emailLabel.Location.X, _emailLabel.Location.Y + 1);
            }
            else
                _emailLabel.Font = MainForm.Font14;
        }

        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Copies only the selected part of the email box, not its whole Text.
            System.Windows.Forms.Clipboard.SetText(_emailLabel.SelectedText);
        }

        private void TextBox1_Click(object sender, EventArgs e)
        {
            // Opens a mailto link through AppUtils.OpenUrl with the subject already filled in.
            AppUtils.OpenUrl("mailto:support@helpdesk.example?subject=BrabeZa connection problem");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            _emailLabel = new TextBox();
            _messageLabel4 = new CustomLabel();
            _messageLabel3 = new CustomLabel();
            _messageLabel2 = new CustomLabel();
            _messageLabel1 = new CustomLabel();
            contextMenuStrip1 = new ContextMenuStrip(components);
            copyToolStripMenuItem = new ToolStripMenuItem();
            _messageLabel5 = new CustomLabel();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // _emailLabel
            // 
            _emailLabel.BackColor = Color.FromArgb(240, 240, 240);
            _emailLabel.BorderStyle = BorderStyle.None;
            _emailLabel.Cursor = Cursors.Hand;
            _emailLabel.Font = new Font("Arial", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _emailLabel.ForeColor = Color.FromArgb(178, 0, 0);
            _emailLabel.Location = new Point(158, 156);
            _emailLabel.Multiline = true;
            _emailLabel.Name = "_emailLabel";
            _emailLabel.ReadOnly = true;
            _emailLabel.Size = new Size(235, 24);
            _emailLabel.TabIndex = 13;
            _emailLabel.TabStop = false;
            _emailLabel.Text = "support@helpdesk.example";
            _emailLabel.Click += TextBox1_Click;
            // 
            // _messageLabel4
            // 
            _messageLabel4.AutoSize = true;
            _messageLabel4.EnableShadow = false;
            _messageLabel4.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _messageLabel4.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel4.Location = new Point(393, 156);
            _messageLabel4.Name = "_messageLabel4";
            _messageLabel4.ShadowColor = Color.Empty;
            _messageLabel4.ShadowOffset = 0;
            _messageLabel4.Size = new Size(331, 29);
            _messageLabel4.TabIndex = 14;
            _messageLabel4.Text = "and we'll get this fixed for you.";
            // 
            // _messageLabel3
            // 
            _messageLabel3.AutoSize = true;
            _messageLabel3.EnableShadow = false;
            _messageLabel3.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _messageLabel3.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel3.Location = new Point(147, 112);
            _messageLabel3.Name = "_messageLabel3";
            _messageLabel3.ShadowColor = Color.Empty;
            _messageLabel3.ShadowOffset = 0;
            _messageLabel3.Size = new Size(661, 58);
            _messageLabel3.TabIndex = 12;
            _messageLabel3.Text = " • If you're still having problems, please click “Save Log File”, \r\n   then send the file as an email attachment to";
            // 
            // _messageLabel2
            // 
            _messageLabel2.AutoSize = true;
            _messageLabel2.EnableShadow = false;
            _messageLabel2.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _messageLabel2.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel2.Location = new Point(147, 45);
            _messageLabel2.Name = "_messageLabel2";
            _messageLabel2.ShadowColor = Color.Empty;
            _messageLabel2.ShadowOffset = 0;
            _messageLabel2.Size = new Size(395, 29);
            _messageLabel2.TabIndex = 11;
            _messageLabel2.Text = " • Try connecting to another location";
            // 
            // _messageLabel1
            // 
            _messageLabel1.AutoSize = true;
            _messageLabel1.EnableShadow = false;
            _messageLabel1.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _messageLabel1.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel1.Location = new Point(147, 13);
            _messageLabel1.Name = "_messageLabel1";
            _messageLabel1.ShadowColor = Color.Empty;
            _messageLabel1.ShadowOffset = 0;
            _messageLabel1.Size = new Size(644, 29);
            _messageLabel1.TabIndex = 10;
            _messageLabel1.Text = " • Please make sure your Internet connection is working OK";
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { copyToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(113, 28);
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.Size = new Size(112, 24);
            copyToolStripMenuItem.Text = "Copy";
            copyToolStripMenuItem.Click += CopyToolStripMenuItem_Click;
            // 
            // _messageLabel5
            // 
            _messageLabel5.AutoSize = true;
            _messageLabel5.EnableShadow = false;
            _messageLabel5.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 204);
            _messageLabel5.ForeColor = Color.FromArgb(34, 34, 34);
            _messageLabel5.Location = new Point(147, 78);
            _messageLabel5.Name = "_messageLabel5";
            _messageLabel5.ShadowColor = Color.Empty;
            _messageLabel5.ShadowOffset = 0;
            _messageLabel5.Size = new Size(637, 29);
            _messageLabel5.TabIndex = 15;
            _messageLabel5.Text = " • Try switching to another protocol in the \"Options\" screen.";
            // 
            // DefaultErrorMessage
            // 
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(_emailLabel);
            Controls.Add(_messageLabel5);
            Controls.Add(_messageLabel4);
            Controls.Add(_messageLabel3);
            Controls.Add(_messageLabel2);
            Controls.Add(_messageLabel1);
            Name = "DefaultErrorMessage";
            Size = new Size(753, 188);
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
