using System.Windows;
using System.Windows.Controls;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Managers;
using BrabeZa.Client.Windows.Platform;

namespace BrabeZa.Client.Windows.X3
{
	/// <summary>
	/// This is the main view that presents the actual connect / disconnect button
	/// </summary>
	public partial class ConnectionStateView : UserControl
	{
		/// <summary>
		/// The code-behind only loads the XAML, where the button and location links are declared.
		/// </summary>
		public ConnectionStateView()
		{
			InitializeComponent();
		}
	}
}
