/*
 * Builds the failure panel on top of its designer layout, scales its fonts, and links help and
 * contact URLs. The designer wires View Log and Save Log to the two handlers below, which both go
 * through AppUtils.LogManager. Back is only exposed as a property, with no handler attached here.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;

namespace BrabeZa
{
	public partial class SmartDnsFailedPanel : GenericPanel
	{
		public SmartDnsFailedPanel(): base()
		{
			InitializeComponent();

			// This must follow InitializeComponent, which creates these controls and sets the
			// designer fonts that are replaced here.
			_linkLabel1.Font = _linkLabel2.Font = MainForm.Font132;
			this._viewLogButton.Font = new Font(this._viewLogButton.Font.FontFamily, this._viewLogButton.Font.Size * MainForm.FontCoeff, this._viewLogButton.Font.Style);
			this._saveLogButton.Font = new Font(this._saveLogButton.Font.FontFamily, this._saveLogButton.Font.Size * MainForm.FontCoeff, this._saveLogButton.Font.Style);
			_backButton.Font = new Font(this._backButton.Font.FontFamily, this._backButton.Font.Size * MainForm.FontCoeff, this._backButton.Font.Style);

			_linkLabel1.LinkClicked += delegate
			{
				AppUtils.OpenUrl(AppUtils.SmartDnsHelpUrl);
			};

			_linkLabel2.LinkClicked += delegate
			{
				AppUtils.OpenUrl(AppUtils.ContactUsUrl);
			};
		}

		public Button BackButton
		{
			get { return this._backButton; }
		}

		/// <summary>
		/// Where and how the Vso log is written is left entirely to LogManager.SaveVsoLog.
		/// </summary>
		private void SaveLogButton_Click(object sender, EventArgs e)
		{
			AppUtils.LogManager.SaveVsoLog();
		}

		/// <summary>
		/// Reads LogVsoText at click time, so the text passed to Notepad is the log as of that
		/// moment.
		/// </summary>
		private void ViewLogButton_Click(object sender, EventArgs e)
		{
			AppUtils.ShowLogInNotepad(AppUtils.LogManager.LogVsoText);
		}
	}
}
