/*
 * A modal dialog that asks whether to minimize to the system tray or quit, and stores the choice
 * in Result. The constructor scales fonts through MainForm values, and MessageLabelText re-centres
 * the label and resizes the form around it. On load, the shortcut hint of the window's system-menu
 * Close item is rewritten to show Esc, matching the KeyDown handler that closes on Escape.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BrabeZa
{
    public class QuitOptionsForm : Form
    {
        /// <summary>
        /// Only the two button handlers change this, so closing by Escape, the title bar or any
        /// other path leaves Result as Cancel.
        /// </summary>
        EAppQuitOption _moResult = EAppQuitOption.Cancel;

        public QuitOptionsForm()
        {
            InitializeComponent();

            _messageLabel1.Font = MainForm.Font12;
            // Designer scaling is off, so each button's font size is multiplied by
            // MainForm.FontCoeff here instead.
            _minimizeButton.Font = new Font(_minimizeButton.Font.FontFamily, _minimizeButton.Font.Size * MainForm.FontCoeff, _minimizeButton.Font.Style);
            _quitButton.Font = new Font(_quitButton.Font.FontFamily, _quitButton.Font.Size * MainForm.FontCoeff, _quitButton.Font.Style);

            Icon = MainForm.MainIcon;
        }

        public EAppQuitOption Result
        {
            get
            {
                return _moResult;
            }
        }

        public string MessageLabelText
        {
            set
            {
                _messageLabel1.Text = value;
                // Centres the label horizontally, e.g. a Width of 460 and label width 308 give
                // Left = 76.
                _messageLabel1.Left = (int)Math.Round((Width - _messageLabel1.Width)/ (double) 2);
                // The label auto-sizes within its 400x50 maximum, and the fixed 120 leaves room
                // for the buttons and frame.
                Height = _messageLabel1.Height + 120;               
            }
        }

        public string QuitButtonText
        {
            get
            {
                return _quitButton.Text;
            }
            set
            {
                _quitButton.Text = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            IntPtr hMenu = GetSystemMenu(Handle, false);

            MENUITEMINFO mii = new MENUITEMINFO();
            mii.cbSize = (uint) Marshal.SizeOf(typeof (MENUITEMINFO));
            // 0x40 is MIIM_STRING and 0xF060 below is SC_CLOSE, so only the Close item's text is
            // read.
            mii.fMask = 0x00000040;
            mii.fType = 0x00000000;
            // A 122-space string serves as the receive buffer, and cch gives its capacity.
            mii.dwTypeData = new string(' ', 122);
            mii.cch = (uint) 122;
            GetMenuItemInfo(hMenu, 0x0000F060, false, ref mii);

            // Menu text is label, tab, then shortcut hint; without a tab the item is left
            // unchanged.
            int i = mii.dwTypeData.IndexOf('\t');

            if (i <= -1)
                return;

            // For example "Close\tAlt+F4" becomes "Close\tEsc".
            String newText = mii.dwTypeData.Substring(0, i);
            newText += "\tEsc";

            mii.dwTypeData = newText;
            mii.cch = (uint) newText.Length;
            SetMenuItemInfo(hMenu, 0x0000F060, false, ref mii);
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool GetMenuItemInfo(IntPtr hMenu, uint uItem, bool fByPosition, ref MENUITEMINFO lpmii);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetMenuItemInfo(IntPtr hMenu, uint uItem, bool fByPosition, ref MENUITEMINFO lpmii);

        /// <summary>
        /// Field order and types must match the native MENUITEMINFO, since cbSize is taken from
        /// this layout.
        /// </summary>
        struct MENUITEMINFO
        {
            public uint cbSize;
            public uint fMask;
            public uint fType;
            public uint fState;
            public uint wID;
            public IntPtr hSubMenu;
            public IntPtr hbmpChecked;
            public IntPtr hbmpUnchecked;
            public IntPtr dwItemData;
            public string dwTypeData;
            public uint cch;
            public IntPtr hbmpItem;
        }

        private void CustomButton1_Click(object sender, EventArgs e)
        {
            _moResult = EAppQuitOption.Minimize;
            Close();
        }

        private void CustomButton2_Click(object sender, EventArgs e)
        {
            _moResult = EAppQuitOption.Close;
            Close();
        }

        private void QuitOptionsForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set, so the form sees Escape even when a button has focus.
            if (e.KeyValue == (int) Keys.Escape)
            {
                Close();
                return;
            }

            if (e.Alt && e.KeyValue == (int) Keys.F4)
            {
                e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode is None here, which is why the constructor scales fonts by hand.
        /// </summary>
        private void InitializeComponent()
        {
            this._messageLabel1 = new BrabeZa.CustomLabel();
            this._quitButton = new BrabeZa.CustomButton();
            this._minimizeButton = new BrabeZa.CustomButton();
            this.SuspendLayout();
            // 
            // _messageLabel1
            // 
            this._messageLabel1.AutoSize = true;
            this._messageLabel1.EnableShadow = false;
            this._messageLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._messageLabel1.Location = new System.Drawing.Point(25, 23);
            this._messageLabel1.MaximumSize = new System.Drawing.Size(400, 50);
            this._messageLabel1.Name = "_messageLabel1";
            this._messageLabel1.ShadowColor = System.Drawing.Color.Empty;
            this._messageLabel1.ShadowOffset = 0;
            this._messageLabel1.Size = new System.Drawing.Size(308, 20);
            this._messageLabel1.TabIndex = 2;
            this._messageLabel1.Text = "Do you want to quit or minimize to systray?";
            // 
            // _quitButton
            // 
            this._quitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._quitButton.BackColor = System.Drawing.Color.Transparent;
            this._quitButton.ButtonType = CustomButton.BtnType.SmallGreen;
            this._quitButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this._quitButton.ForeColor = System.Drawing.Color.White;
            this._quitButton.ImageToTextGap = 4;
            this._quitButton.ImageVerticalOffset = 0;
            this._quitButton.Location = new System.Drawing.Point(226, 67);
            this._quitButton.Name = "_quitButton";
            this._quitButton.Size = new System.Drawing.Size(164, 29);
            this._quitButton.TabIndex = 1;
            this._quitButton.Text = "Disconnect & Quit";
            this._quitButton.UseVisualStyleBackColor = false;
            this._quitButton.Click += new System.EventHandler(this.CustomButton2_Click);
            // 
            // _minimizeButton
            // 
            this._minimizeButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this._minimizeButton.BackColor = System.Drawing.Color.Transparent;
            this._minimizeButton.ButtonType = CustomButton.BtnType.SmallGray;
            this._minimizeButton.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)238);
            this._minimizeButton.ForeColor = System.Drawing.Color.White;
            this._minimizeButton.ImageToTextGap = 4;
            this._minimizeButton.ImageVerticalOffset = 0;
            this._minimizeButton.Location = new System.Drawing.Point(54, 67);
            this._minimizeButton.Name = "_minimizeButton";
            this._minimizeButton.Size = new System.Drawing.Size(164, 29);
            this._minimizeButton.TabIndex = 0;
            this._minimizeButton.Text = "Minimize to Systray";
            this._minimizeButton.UseVisualStyleBackColor = false;
            this._minimizeButton.Click += new System.EventHandler(this.CustomButton1_Click);
            // 
            // QuitOptionsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(444, 112);
            this.Controls.Add(this._messageLabel1);
            this.Controls.Add(this._quitButton);
            this.Controls.Add(this._minimizeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuitOptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Close BrabeZa";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.QuitOptionsForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private CustomButton _minimizeButton;
        private CustomButton _quitButton;
        private CustomLabel _messageLabel1;
    }
}
