using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using BrabeZa.Client.Windows.Framework.Windows;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers.Updater;
using BrabeZa.Client.Windows.Managers.WindowIdleDetector;
using BrabeZa.Client.Windows.Platform.Browsers;

namespace BrabeZa.Client.Windows.X3
{
    public class AboutBrabeZaViewModel : DetectActiveWindowScreen, IAboutBrabeZaViewModel
	{
		private readonly IUserWebBrowser _browser;

		private bool _isAcknowledgementVisible;

		public AboutBrabeZaViewModel(IUpdateService updateService, IUserWebBrowser browser,
			IWindowIdleDetector windowIdleDetector)
			: base(windowIdleDetector)
		{
			_browser = browser;
			WindowTitle = LanguageHelper.ReadKey("hamburger.help_about_brabeza.text");
			var version =
				$"{updateService.CurrentVersion.Major}.{updateService.CurrentVersion.Minor}.{updateService.CurrentVersion.Build} ({updateService.CurrentVersion.Revision})";

			if (updateService.FileVersion.Length > updateService.CurrentVersion.ToString().Length)
			{
				version += " " +
				updateService.FileVersion.Replace(updateService.CurrentVersion.ToString(), "");
			}
			
			VersionInfo = string.Format(LanguageHelper.ReadKey("hamburger.help_about_brabeza_version.text"), version);
			var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location);
			var match = Regex.Match(versionInfo.LegalCopyright, @"\d+");
			var year = int.TryParse(match.Value, out var y) ? y : DateTime.Now.Year;
			CopyrightYears = $"2009-{year}";
		}

		protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
		{
			// Each activation starts with the acknowledgements hidden, whatever state the window
			// was closed in.
			IsAcknowledgementVisible = false;
		}

		public string WindowTitle { get; }

		public string VersionInfo { get; set; }

		public bool IsScrollBarVisible => true;

		public void Acknowledgements()
		{
			IsAcknowledgementVisible = !IsAcknowledgementVisible;
		}

		public bool IsAcknowledgementVisible
		{
			get { return _isAcknowledgementVisible; }
			set
			{
				// Change is notified on every set, even when the value is unchanged.
				_isAcknowledgementVisible = value;
				NotifyOfPropertyChange(nameof(IsAcknowledgementVisible));
			}
		}

		public string CopyrightYears { get; set; }

		public void InnerAcknowledgement()
		{
			Acknowledgements();
		}

		public void OpenVPN()
		{
			// No browser is given, so the shell's handler for the URL opens it.
			_browser.OpenUrl(new Uri("https://openvpn.net/"));
		}

		public void OpenSourceEmail()
		{
			try
			{
				// Any failure to start a mail handler is swallowed, so this command never throws.
				Process.Start(new ProcessStartInfo("mailto:opensource@vendor.example") { UseShellExecute = true });
			}
			catch (Exception)
			{
			}
		}
	}
}
