/*
 * A WPF button that turns one ApplicationStatus value into separate boolean flags for its XAML to
 * bind or trigger on. Setting Status runs the static callback, which passes the old and new status
 * to the virtual instance method that recomputes the connecting, connected, reconnecting and
 * disconnecting flags. IsNetworkLockOn only matters while reconnecting, and changing it does not
 * recompute the flags, so it must be set before a Reconnecting status arrives to have any effect.
 */
using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Engine;

namespace BrabeZa.Client.Windows.X3
{
	public partial class BigOnButton : Button
	{
		#region Dependency Properties

		/// <summary>
		/// Defaults to NotConnected, which leaves every derived flag false; WPF runs the callback
		/// only when a new value differs from the old one.
		/// </summary>
		public static readonly DependencyProperty StatusProperty = DependencyProperty.Register(
			"Status",
			typeof(ApplicationStatus),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(ApplicationStatus.NotConnected, OnStatusChanged)
		);

		public static readonly DependencyProperty IsDisconnectingProperty = DependencyProperty.Register(
			"IsDisconnecting",
			typeof(bool),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(false)
		);

		public static readonly DependencyProperty IsReconnectingProperty = DependencyProperty.Register(
			"IsReconnecting",
			typeof(bool),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(false)
		);

		public static readonly DependencyProperty IsConnectingProperty = DependencyProperty.Register(
			"IsConnecting",
			typeof(bool),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(false)
		);

		public static readonly DependencyProperty IsConnectedProperty = DependencyProperty.Register(
			"IsConnected",
			typeof(bool),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(false)
		);

		/// <summary>
		/// Defaults to true, so a Reconnecting status counts as connected unless the owner switches
		/// this off.
		/// </summary>
		public static readonly DependencyProperty IsNetworkLockOnProperty = DependencyProperty.Register(
			"IsNetworkLockOn",
			typeof(bool),
			typeof(BigOnButton),
			new FrameworkPropertyMetadata(true)
		);

		public static readonly DependencyProperty ShouldHideLoadingProperty = DependencyProperty.Register(
			"ShouldHideLoading",
			typeof(bool),
			typeof(BigOnButton),
			new PropertyMetadata(false)
		);

		#endregion
		public BigOnButton()
		{
			InitializeComponent();
		}
		public ApplicationStatus Status
		{
			get { return (ApplicationStatus)GetValue(StatusProperty); }
			set { SetValue(StatusProperty, value); }
		}
		static void OnStatusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var sender = (BigOnButton)d;
			var oldStatus = (ApplicationStatus)e.OldValue;
			var newStatus = sender.Status;
			// Forwards to the virtual overload, so a derived button can replace the status-to-flag
			// mapping.
			sender.OnStatusChanged(oldStatus, newStatus);
		}

		protected virtual void OnStatusChanged(ApplicationStatus oldStatus, ApplicationStatus newStatus)
		{
			IsConnecting = newStatus == ApplicationStatus.Connecting;
			// Example: Reconnecting with IsNetworkLockOn true sets both IsConnected and
			// IsReconnecting, while with it false only IsReconnecting is set; any status not
			// tested here, such as NotConnected, clears all four flags.
			IsConnected = newStatus == ApplicationStatus.Connected || (newStatus == ApplicationStatus.Reconnecting && IsNetworkLockOn);
			IsReconnecting = newStatus == ApplicationStatus.Reconnecting;
			IsDisconnecting = newStatus == ApplicationStatus.Disconnecting;
		}
		public bool IsDisconnecting {
			get { return (bool)GetValue(IsDisconnectingProperty); }
			set { SetValue(IsDisconnectingProperty, value); }
		}
		public bool IsReconnecting {
			get { return (bool)GetValue(IsReconnectingProperty); }
			set { SetValue(IsReconnectingProperty, value); }
		}
		public bool IsConnecting {
			get { return (bool)GetValue(IsConnectingProperty); }
			set { SetValue(IsConnectingProperty, value); }
		}
		public bool IsConnected {
			get { return (bool)GetValue(IsConnectedProperty); }
			set { SetValue(IsConnectedProperty, value); }
		}
		public bool IsNetworkLockOn {
			get { return (bool)GetValue(IsNetworkLockOnProperty); }
			set { SetValue(IsNetworkLockOnProperty, value); }
		}

		public bool ShouldHideLoading
		{
			get { return (bool)GetValue(ShouldHideLoadingProperty); }
			set { SetValue(ShouldHideLoadingProperty, value); }
		}
	}
}
