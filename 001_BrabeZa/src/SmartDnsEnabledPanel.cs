/*
 * Builds the panel shown while the feature is enabled, on top of its designer layout. It swaps in
 * the shared MainForm fonts, wires three link labels to fixed AppUtils URLs, and exposes the two
 * buttons as Button properties; no click handler for them is attached here.
 */
using System.Windows.Forms;
using System.Drawing;

namespace BrabeZa
{
	public partial class SmartDnsEnabledPanel : GenericPanel
	{
		public SmartDnsEnabledPanel() : base()
		{
			InitializeComponent();

			_linkLabel1.Font = _linkLabel2.Font = MainForm.Font132;
			_linkLabel3.Font = MainForm.Font132Bold;

			// Keeps the designer font family and style and multiplies the size by
			// MainForm.FontCoeff, so 12 points with a coefficient of 1.25 becomes 15.
			_disableButton.Font = new Font(this._disableButton.Font.FontFamily, this._disableButton.Font.Size * MainForm.FontCoeff, this._disableButton.Font.Style);
			_referYourFriendsButton.Font = new Font(this._referYourFriendsButton.Font.FontFamily, this._referYourFriendsButton.Font.Size * MainForm.FontCoeff, this._referYourFriendsButton.Font.Style);

			_linkLabel1.LinkClicked += delegate
			{
				AppUtils.OpenUrl(AppUtils.SmartDnsUnblockSitesUrl);
			};
			_linkLabel2.LinkClicked += delegate
			{
				AppUtils.OpenUrl(AppUtils.SmartDnsTestUrl);
			};

			_linkLabel3.LinkClicked += delegate
			{
				AppUtils.OpenUrl(AppUtils.SmartDnsLearnWhyUrl);
			};
		}

		public Button DisableButton
		{
			get { return this._disableButton; }
		}

		public Button ReferYourFriendsButton
		{
			get { return this._referYourFriendsButton; }
		}
	}
}
