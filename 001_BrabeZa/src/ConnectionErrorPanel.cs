/*
 * Shows a failed-connection screen with a fixed apology label, log buttons, a back button and a
 * CardLayoutPanel holding one message view per Error value. The constructor builds the layout,
 * applies shared and scaled fonts, then registers the views and selects the default one. Callers
 * switch the visible message through SetErrorMessage.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrabeZa
{
	public class ConnectionErrorPanel : GenericPanel
	{
		private IContainer components;
		private CustomLabel _messageLabel;
		private PictureBox pictureBox1;
		private CustomButton _saveLogButton;
		private CustomButton _viewLogButton;
		private CustomButton _backToLocationButton;
		private CardLayoutPanel cardLayoutPanel;

		public ConnectionErrorPanel()
		{
			this.InitializeComponent();

			this._messageLabel.Font = MainForm.Font17;
			this._saveLogButton.Font = new Font(this._saveLogButton.Font.FontFamily, this._saveLogButton.Font.Size * MainForm.FontCoeff, this._saveLogButton.Font.Style);
			this._viewLogButton.Font = new Font(this._viewLogButton.Font.FontFamily, this._viewLogButton.Font.Size * MainForm.FontCoeff, this._viewLogButton.Font.Style);
			this._backToLocationButton.Font = new Font(this._backToLocationButton.Font.FontFamily, this._backToLocationButton.Font.Size * MainForm.FontCoeff, this._backToLocationButton.Font.Style);

			// Must follow InitializeComponent, because cardLayoutPanel is created there.
			LoadErrorViews();
		}

		public Button BackButton
		{
			get { return _backToLocationButton; }
		}

		public Button SaveLogButton
		{
			get { return _saveLogButton; }
		}

		public Button ViewLogButton
		{
			get { return _viewLogButton; }
		}

		public void SetErrorMessage(Error view)
		{
			ShowView(view);
		}

		/// <summary>
		/// Each member is used as the key of one card in cardLayoutPanel, so a new member also
		/// needs a view registered in LoadErrorViews.
		/// </summary>
		public enum Error
		{
			Default,
			NetworkNotAvailable,
		}

		protected void ShowView(Error view)
		{
			this.cardLayoutPanel.ShowView(view);
		}

		/// <summary>
		/// Registers one view per Error member, keyed by the enum value, and shows Default so a
		/// message card is selected before any caller picks one.
		/// </summary>
		private void LoadErrorViews()
		{
			this.cardLayoutPanel.AddView(Error.Default, new DefaultErrorMessage());
			this.cardLayoutPanel.AddView(Error.NetworkNotAvailable, new NetworkNotAvailableMessage());

			ShowView(Error.Default);
		}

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
			this.pictureBox1 = new PictureBox();
			this.cardLayoutPanel = new CardLayoutPanel();
			this._backToLocationButton = new CustomButton();
			this._viewLogButton = new CustomButton();
			this._saveLogButton = new CustomButton();
			this._messageLabel = new CustomLabel();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resource.BigError;
			this.pictureBox1.Location = new Point(336, 14);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(85, 97);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			// 
			// cardLayoutPanel
			// 
			this.cardLayoutPanel.BackColor = Color.Transparent;
			this.cardLayoutPanel.Location = new Point(0, 144);
			this.cardLayoutPanel.Name = "cardLayoutPanel";
			this.cardLayoutPanel.Size = new Size(753, 188);
			this.cardLayoutPanel.TabIndex = 12;
			// 
			// _backToLocationButton
			// 
			this._backToLocationButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this._backToLocationButton.BackColor = Color.Transparent;
			this._backToLocationButton.ButtonType = CustomButton.BtnType.Green;
			this._backToLocationButton.Font = new Font("Arial", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
			this._backToLocationButton.ForeColor = Color.White;
			this._backToLocationButton.ImageToTextGap = 4;
			this._backToLocationButton.ImageVerticalOffset = 0;
			this._backToLocationButton.Location = new Point(284, 406);
			this._backToLocationButton.Name = "_backToLocationButton";
			this._backToLocationButton.Size = new Size(191, 45);
			this._backToLocationButton.TabIndex = 11;
			this._backToLocationButton.Text = "← Back to locations list";
			this._backToLocationButton.UseVisualStyleBackColor = true;
			// 
			// _viewLogButton
			// 
			this._viewLogButton.AllowDrop = true;
			this._viewLogButton.BackColor = Color.Transparent;
			this._viewLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._viewLogButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._viewLogButton.Image = Resource.ShowLogIcon;
			this._viewLogButton.ImageToTextGap = 4;
			this._viewLogButton.ImageVerticalOffset = 0;
			this._viewLogButton.Location = new Point(382, 334);
			this._viewLogButton.Name = "_viewLogButton";
			this._viewLogButton.Size = new Size(101, 35);
			this._viewLogButton.TabIndex = 10;
			this._viewLogButton.Text = "View Log";
			this._viewLogButton.UseVisualStyleBackColor = false;
			// 
			// _saveLogButton
			// 
			this._saveLogButton.AllowDrop = true;
			this._saveLogButton.BackColor = Color.Transparent;
			this._saveLogButton.ButtonType = CustomButton.BtnType.MediumGray;
			this._saveLogButton.Font = new Font("Arial", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
			this._saveLogButton.Image = Resource.SaveLogIcon;
			this._saveLogButton.ImageToTextGap = 4;
			this._saveLogButton.ImageVerticalOffset = 0;
			this._saveLogButton.Location = new Point(269, 334);
			this._saveLogButton.Name = "_saveLogButton";
			this._saveLogButton.Size = new Size(101, 35);
			this._saveLogButton.TabIndex = 6;
			this._saveLogButton.Text = "Save Log";
			this._saveLogButton.UseVisualStyleBackColor = false;
			// 
			// _messageLabel
			// 
			this._messageLabel.AutoSize = true;
			this._messageLabel.EnableShadow = false;
			this._messageLabel.Font = new Font("Arial Narrow", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
			this._messageLabel.ForeColor = Color.FromArgb(178, 0, 0);
			this._messageLabel.Location = new Point(149, 116);
			this._messageLabel.Name = "_messageLabel";
			this._messageLabel.ShadowColor = Color.Empty;
			this._messageLabel.ShadowOffset = 0;
			this._messageLabel.Size = new Size(274, 20);
			this._messageLabel.TabIndex = 0;
			this._messageLabel.Text = "Sorry, we weren't able to connect to this location.";
			// 
			// ConnectionErrorPanel
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.BackgroundImage = Resource.ErrPanelBack;
			this.Controls.Add(this.cardLayoutPanel);
			this.Controls.Add(this._backToLocationButton);
			this.Controls.Add(this._viewLogButton);
			this.Controls.Add(this._saveLogButton);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this._messageLabel);
			this.Name = "ConnectionErrorPanel";
			this.Size = new Size(753, 480);
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
