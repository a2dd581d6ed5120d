/*
 * Builds the panel shown while no connection is up. The constructor runs the designer setup, then
 * puts two scrollable tables into a card layout as views A and B and picks the starting view.
 * Read-only properties expose the cards, labels and buttons so callers can fill or wire them.
 * Three recent-cluster buttons start hidden; UpdateRecentButtons assigns them clusters, and a
 * click asks the main form to connect to that cluster.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrabeZa.Properties;

namespace BrabeZa
{
	public class NotConnectedPanel : GenericPanel
	{
		private const string ViewA = "A";
		private const string ViewB = "B";

		private readonly EUnitsTestMode _unitsTestMode;
		private readonly MainForm _mainForm;
		private readonly ScrollableTablePanel _scrollableTablePanel1;
		private readonly ScrollableTablePanel _scrollableTablePanel2;
		/// <summary>
		/// Fixed three slots, filled from the designer buttons in the constructor;
		/// UpdateRecentButtons indexes them by position.
		/// </summary>
		private readonly ConnectButton[] _recentConnectedButtons = new ConnectButton[3];

		public NotConnectedPanel(MainForm mainForm, EUnitsTestMode unitsTestMode = EUnitsTestMode.None)
		{
			_mainForm = mainForm;
			_unitsTestMode = unitsTestMode;

			// Must run first: every designer field used below stays null until it does.
			InitializeComponent();

			_scrollableTablePanel1 = new ScrollableTablePanel();
			_scrollableTablePanel2 = new ScrollableTablePanel();

			cardLayoutPanel1.AddView(ViewA, _scrollableTablePanel1);
			cardLayoutPanel1.AddView(ViewB, _scrollableTablePanel2);

			_speedTestButton.Font = MainForm.Font10Bold;

			_recentButton1.Font = MainForm.Font12;
			_recentButton1.Visible = false;
			_recentButton2.Font = MainForm.Font12;
			_recentButton2.Visible = false;
			_recentButton3.Font = MainForm.Font12;
			_recentButton3.Visible = false;

			_recentConnectedButtons[0] = _recentButton1;
			_recentConnectedButtons[1] = _recentButton2;
			_recentConnectedButtons[2] = _recentButton3;

			// Any test mode other than None starts on the all-clusters card B; otherwise the
			// recommended card A is shown.
			if (_unitsTestMode == EUnitsTestMode.None)
			{
				customRadio1.Checked = true;
				cardLayoutPanel1.ShowView(ViewA);
			}
			else
			{
				customRadio2.Checked = true;
				cardLayoutPanel1.ShowView(ViewB);
			}

			// Multiplies the designer font size by MainForm.FontCoeff, keeping family and style.
			_retrServerListLabel.Font = new Font(_retrServerListLabel.Font.FontFamily, _retrServerListLabel.Font.Size * MainForm.FontCoeff, _retrServerListLabel.Font.Style);
		}

		public CardLayoutPanel ServerListTabPane
		{
			get { return cardLayoutPanel1; }
		}

		public LinkLabel NewVersionLabel
		{
			get { return _newVersionNotification; }
		}

		public Label ProgressLabel
		{
			get { return _retrServerListLabel; }
		}

		public ScrollableTablePanel RecommendedClustersListPanel
		{
			get { return _scrollableTablePanel1; }
		}

		public ScrollableTablePanel AllClustersListPanel
		{
			get { return _scrollableTablePanel2; }
		}

		public Button ReferFriendsButton
		{
			get { return button1; }
		}

		public AutoConnectButton AutoConnectButton
		{
			get { return autoConnectButton; }
		}

		public SpeedTestButton SpeedTestButton
		{
			get { return _speedTestButton; }
		}

		public ConnectButton[] RecentConnectedButtons
		{
			get { return _recentConnectedButtons; }
		}

		/// <summary>
		/// Calls from a non-UI thread are re-posted through Invoke and return. Clusters must not be
		/// null. Example: with 2 clusters, buttons 1 and 2 show them and button 3 stays hidden; an
		/// empty list hides all three; clusters past the third are ignored.
		/// </summary>
		public void UpdateRecentButtons(List<ServerCluster> clusters)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(() => UpdateRecentButtons(clusters)));
				return;
			}

			Array.ForEach(_recentConnectedButtons, cb => cb.Visible = false);
			for (int c = 0; c < Math.Min(clusters.Count, 3); c++)
			{
				_recentConnectedButtons[c].ServerCluster = clusters[c];
				_recentConnectedButtons[c].Visible = true;
			}
		}

		/// <summary>
		/// Fires on both check and uncheck, so selecting the second tab unchecks this one and shows
		/// view B.
		/// </summary>
		private void CustomRadio1_CheckedChanged(object sender, EventArgs e)
		{
			cardLayoutPanel1.ShowView(customRadio1.Checked ? ViewA : ViewB);
		}

		private void RecentButton_Click(object sender, EventArgs e)
		{
			// Only the three recent buttons have this handler attached, so the sender is always a
			// ConnectButton.
			_mainForm.StartConnecting((sender as ConnectButton).ServerCluster, false);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;
		private PictureBox pictureBox1;
		private ImageButton button1;
		private Label _retrServerListLabel;
		private LinkLabel _newVersionNotification;
		private ConnectButton _recentButton1;
		private ConnectButton _recentButton2;
		private ConnectButton _recentButton3;
		private PictureBox pictureBox4;
		private PictureBox pictureBox6;
		private PictureBox pictureBox3;
		private CustomTab customRadio1;
		private CustomTab customRadio2;
		private CardLayoutPanel cardLayoutPanel1;
		private PictureBox pictureBox5;
		private AutoConnectButton autoConnectButton;
		private Panel panel1;
		private SpeedTestButton _speedTestButton;

		/// <summary>
		/// WS_EX_COMPOSITED double-buffers painting of the table and its child controls to reduce
		/// flicker; the constructor also turns off horizontal scrolling.
		/// </summary>
		class MyTLP : TableLayoutPanel
		{
			protected override CreateParams CreateParams
			{
				get
				{
					var cp = base.CreateParams;
					cp.ExStyle |= 0x02000000;  // WS_EX_COMPOSITED
					return cp;
				}
			}

			public MyTLP()
			{
				HScroll = false;
				HorizontalScroll.Visible = false;
			}
		}

		/// <summary>
		/// Layout is suspended while the controls are built and configured, then resumed at the
		/// end. The recent buttons and the first tab get their event handlers here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(NotConnectedPanel));
			cardLayoutPanel1 = new CardLayoutPanel();
			panel1 = new Panel();
			_speedTestButton = new SpeedTestButton();
			this.autoConnectButton = new BrabeZa.AutoConnectButton(this.components);
			_recentButton1 = new ConnectButton();
			_recentButton2 = new ConnectButton();
			_recentButton3 = new ConnectButton();
			pictureBox5 = new PictureBox();
			customRadio2 = new CustomTab();
			customRadio1 = new CustomTab();
			pictureBox3 = new PictureBox();
			pictureBox6 = new PictureBox();
			pictureBox4 = new PictureBox();
			_newVersionNotification = new LinkLabel();
			_retrServerListLabel = new Label();
			button1 = new ImageButton();
			pictureBox1 = new PictureBox();
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
			SuspendLayout();
			// 
			// cardLayoutPanel1
			// 
			cardLayoutPanel1.BackColor = Color.Transparent;
			cardLayoutPanel1.Location = new Point(392, 31);
			cardLayoutPanel1.Margin = new Padding(0);
			cardLayoutPanel1.Name = "cardLayoutPanel1";
			cardLayoutPanel1.Size = new Size(344, 478);
			cardLayoutPanel1.TabIndex = 35;
			// 
			// panel1
			// 
			panel1.BackgroundImage = Resource.recent2;
			panel1.BackgroundImageLayout = ImageLayout.None;
			panel1.Controls.Add(_speedTestButton);
			panel1.Controls.Add(this.autoConnectButton);
			panel1.Controls.Add(_recentButton1);
			panel1.Controls.Add(_recentButton2);
			panel1.Controls.Add(_recentButton3);
			panel1.Location = new Point(19, 245);
			panel1.Name = "panel1";
			panel1.Size = new Size(330, 237);
			panel1.TabIndex = 38;
			// 
			// _speedTestButton
			// 
			_speedTestButton.ActiveImg = Resource.stb_normal;
			_speedTestButton.AutoSize = true;
			_speedTestButton.BackColor = Color.FromArgb(192, 208, 208);
			_speedTestButton.CornerRadius = 5;
			_speedTestButton.DisabledImage = Resource.stb_disabled;
			_speedTestButton.DisabledImageLayer2 = Resource.stb_disabledl2;
			_speedTestButton.Enabled = false;
			_speedTestButton.HoverImage = Resource.stb_hovered;
			_speedTestButton.Location = new Point(9, 68);
			_speedTestButton.Name = "_speedTestButton";
			_speedTestButton.PressedImage = Resource.stb_pressed;
			_speedTestButton.Size = new Size(310, 32);
			_speedTestButton.TabIndex = 38;
			_speedTestButton.Text = "Run a speed test";
			_speedTestButton.UseCompatibleTextRendering = true;
			_speedTestButton.UseVisualStyleBackColor = false;
			// 
			// autoConnectButton
			// 
			this.autoConnectButton.ActiveImg = global::BrabeZa.Resource.ConnectToBestLocN;
			this.autoConnectButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.autoConnectButton.AutoSize = true;
			this.autoConnectButton.BackColor = System.Drawing.Color.Transparent;
			this.autoConnectButton.CornerRadius = 12;
			this.autoConnectButton.DisabledImage = global::BrabeZa.Resource.ConnectToBestLocD;
			this.autoConnectButton.Font = new System.Drawing.Font("Arial Narrow", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.autoConnectButton.ForeColor = System.Drawing.Color.White;
			this.autoConnectButton.HoverImage = global::BrabeZa.Resource.ConnectToBestLocH;
			this.autoConnectButton.Location = new System.Drawing.Point(7, 8);
			this.autoConnectButton.Name = "autoConnectButton";
			this.autoConnectButton.PressedImage = global::BrabeZa.Resource.ConnectToBestLocP;
			this.autoConnectButton.Size = new System.Drawing.Size(311, 41);
			this.autoConnectButton.TabIndex = 37;
			this.autoConnectButton.UseCompatibleTextRendering = true;
			this.autoConnectButton.UseVisualStyleBackColor = false;
			// 
			// _recentButton1
			// 
			_recentButton1.ActiveImg = global::BrabeZa.Properties.Resources.s_normal;
			_recentButton1.AutoSize = true;
			_recentButton1.BackColor = Color.FromArgb(192, 208, 208);
			_recentButton1.CornerRadius = 5;
			_recentButton1.DisabledImage = global::BrabeZa.Properties.Resources.s_disabled;
			_recentButton1.DisabledImageLayer2 = Properties.Resources.s_disabledl2;
			_recentButton1.HoverImage = global::BrabeZa.Properties.Resources.s_hovered;
			_recentButton1.Location = new System.Drawing.Point(9, 129);
			_recentButton1.Name = "_recentButton1";
			_recentButton1.PressedImage = global::BrabeZa.Properties.Resources.s_pressed;
			_recentButton1.ServerCluster = null;
			_recentButton1.Size = new System.Drawing.Size(310, 32);
			_recentButton1.TabIndex = 19;
			_recentButton1.Text = "connectButton1";
			_recentButton1.UseCompatibleTextRendering = true;
			_recentButton1.UseVisualStyleBackColor = false;
			_recentButton1.Visible = false;
			_recentButton1.Click += new EventHandler(RecentButton_Click);
			// 
			// _recentButton2
			// 
			_recentButton2.ActiveImg = global::BrabeZa.Properties.Resources.s_normal;
			_recentButton2.AutoSize = true;
			_recentButton2.BackColor = Color.FromArgb(192, 208, 208);
			_recentButton2.CornerRadius = 5;
			_recentButton2.DisabledImage = global::BrabeZa.Properties.Resources.s_disabled;
			_recentButton2.DisabledImageLayer2 = Properties.Resources.s_disabledl2;
			_recentButton2.HoverImage = global::BrabeZa.Properties.Resources.s_hovered;
			_recentButton2.Location = new System.Drawing.Point(9, 163);
			_recentButton2.Name = "_recentButton2";
			_recentButton2.PressedImage = global::BrabeZa.Properties.Resources.s_pressed;
			_recentButton2.ServerCluster = null;
			_recentButton2.Size = new System.Drawing.Size(310, 32);
			_recentButton2.TabIndex = 20;
			_recentButton2.Text = "connectButton2";
			_recentButton2.UseCompatibleTextRendering = true;
			_recentButton2.UseVisualStyleBackColor = false;
			_recentButton2.Visible = false;
			_recentButton2.Click += new EventHandler(RecentButton_Click);
			// 
			// _recentButton3
			// 
			_recentButton3.ActiveImg = global::BrabeZa.Properties.Resources.s_normal;
			_recentButton3.AutoSize = true;
			_recentButton3.BackColor = Color.FromArgb(192, 208, 208);
			_recentButton3.CornerRadius = 5;
			_recentButton3.DisabledImage = global::BrabeZa.Properties.Resources.s_disabled;
			_recentButton3.DisabledImageLayer2 = Properties.Resources.s_disabledl2;
			_recentButton3.HoverImage = global::BrabeZa.Properties.Resources.s_hovered;
			_recentButton3.Location = new System.Drawing.Point(9, 197);
			_recentButton3.Name = "_recentButton3";
			_recentButton3.PressedImage = global::BrabeZa.Properties.Resources.s_pressed;
			_recentButton3.ServerCluster = null;
			_recentButton3.Size = new System.Drawing.Size(310, 32);
			_recentButton3.TabIndex = 21;
			_recentButton3.Text = "connectButton1";
			_recentButton3.UseCompatibleTextRendering = true;
			_recentButton3.UseVisualStyleBackColor = false;
			_recentButton3.Visible = false;
			_recentButton3.Click += new EventHandler(RecentButton_Click);
			// 
			// pictureBox5
			// 
			pictureBox5.BackgroundImageLayout = ImageLayout.None;
			pictureBox5.Image = Resource.locationsLabel;
			pictureBox5.Location = new Point(395, 13);
			pictureBox5.Name = "pictureBox5";
			pictureBox5.Size = new Size(63, 10);
			pictureBox5.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox5.TabIndex = 36;
			pictureBox5.TabStop = false;
			// 
			// customRadio2
			// 
			customRadio2.ImageHovered = Resource.allHovered;
			customRadio2.ImageNormal = Resource.allNormal;
			customRadio2.ImageSelected = Resource.allSelected;
			customRadio2.Location = new Point(636, 0);
			customRadio2.Name = "customRadio2";
			customRadio2.Size = new Size(54, 31);
			customRadio2.TabIndex = 34;
			customRadio2.TabStop = true;
			customRadio2.TextAlign = ContentAlignment.MiddleCenter;
			customRadio2.TextImageRelation = TextImageRelation.ImageAboveText;
			customRadio2.UseVisualStyleBackColor = false;
			// 
			// customRadio1
			// 
			customRadio1.ImageHovered = Resource.recomHovered;
			customRadio1.ImageNormal = Resource.recomNormal;
			customRadio1.ImageSelected = Resource.recomSelected;
			customRadio1.Location = new Point(467, 0);
			customRadio1.Name = "customRadio1";
			customRadio1.Size = new Size(166, 31);
			customRadio1.TabIndex = 33;
			customRadio1.TabStop = true;
			customRadio1.TextAlign = ContentAlignment.MiddleCenter;
			customRadio1.TextImageRelation = TextImageRelation.ImageAboveText;
			customRadio1.UseVisualStyleBackColor = false;
			customRadio1.CheckedChanged += new EventHandler(CustomRadio1_CheckedChanged);
			// 
			// pictureBox3
			// 
			pictureBox3.BackgroundImageLayout = ImageLayout.None;
			pictureBox3.Image = Resource.notConnectedStatus;
			pictureBox3.Location = new Point(15, 154);
			pictureBox3.Name = "pictureBox3";
			pictureBox3.Size = new Size(339, 85);
			pictureBox3.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox3.TabIndex = 32;
			pictureBox3.TabStop = false;
			// 
			// pictureBox6
			// 
			pictureBox6.BackgroundImageLayout = ImageLayout.None;
			pictureBox6.Image = Resource.referFriends;
			pictureBox6.Location = new Point(181, 58);
			pictureBox6.Name = "pictureBox6";
			pictureBox6.Size = new Size(160, 40);
			pictureBox6.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox6.TabIndex = 31;
			pictureBox6.TabStop = false;
			// 
			// pictureBox4
			// 
			pictureBox4.BackgroundImageLayout = ImageLayout.None;
			pictureBox4.Image = Resource.verticalSeparator;
			pictureBox4.Location = new Point(367, 9);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new Size(18, 503);
			pictureBox4.SizeMode = PictureBoxSizeMode.AutoSize;
			pictureBox4.TabIndex = 29;
			pictureBox4.TabStop = false;
			// 
			// _newVersionNotification
			// 
			_newVersionNotification.Cursor = Cursors.Hand;
			_newVersionNotification.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(238)));
			_newVersionNotification.Image = Resource.newVersion;
			_newVersionNotification.ImageAlign = ContentAlignment.MiddleLeft;
			_newVersionNotification.LinkColor = Color.Black;
			_newVersionNotification.Location = new Point(18, 485);
			_newVersionNotification.Name = "_newVersionNotification";
			_newVersionNotification.Size = new Size(298, 29);
			_newVersionNotification.TabIndex = 8;
			_newVersionNotification.TextAlign = ContentAlignment.MiddleCenter;
			_newVersionNotification.Visible = false;
			// 
			// _retrServerListLabel
			// 
			_retrServerListLabel.Font = new Font("Arial", 11.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, ((Byte)(238)));
			_retrServerListLabel.ForeColor = Color.FromArgb(100, 100, 100);
			_retrServerListLabel.Image = Resource.roller;
			_retrServerListLabel.Location = new Point(448, 131);
			_retrServerListLabel.Name = "_retrServerListLabel";
			_retrServerListLabel.Size = new Size(204, 106);
			_retrServerListLabel.TabIndex = 7;
			_retrServerListLabel.Text = "Retrieving server list...";
			_retrServerListLabel.TextAlign = ContentAlignment.TopCenter;
			_retrServerListLabel.Visible = false;
			// 
			// button1
			// 
			button1.ActiveImg = Resource.learnHowButton;
			button1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			button1.AutoSize = true;
			button1.BackColor = Color.Transparent;
			button1.CornerRadius = 5;
			button1.DisabledImage = null;
			button1.Font = new Font("Arial Narrow", 12F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(238)));
			button1.ForeColor = Color.White;
			button1.HoverImage = Resource.learnHowButtonH;
			button1.Location = new Point(251, 104);
			button1.Name = "button1";
			button1.PressedImage = Resource.learnHowButtonP;
			button1.Size = new Size(78, 25);
			button1.TabIndex = 4;
			button1.UseCompatibleTextRendering = true;
			button1.UseVisualStyleBackColor = true;
			// 
			// pictureBox1
			// 
			pictureBox1.BackgroundImageLayout = ImageLayout.None;
			pictureBox1.Image = Resource.keyLock;
			pictureBox1.Location = new Point(40, 35);
			pictureBox1.Name = "pictureBox1";
			pictureBox1.Size = new Size(123, 115);
			pictureBox1.TabIndex = 0;
			pictureBox1.TabStop = false;
			// 
			// NotConnectedPanel
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.Transparent;
			Controls.Add(_newVersionNotification);
			Controls.Add(panel1);
			Controls.Add(pictureBox5);
			Controls.Add(customRadio2);
			Controls.Add(customRadio1);
			Controls.Add(pictureBox3);
			Controls.Add(pictureBox6);
			Controls.Add(pictureBox4);
			Controls.Add(_retrServerListLabel);
			Controls.Add(cardLayoutPanel1);
			Controls.Add(button1);
			Controls.Add(pictureBox1);
			Name = "NotConnectedPanel";
			Size = new Size(753, 510);
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
