/*
 * WPF user control code-behind that only loads its XAML layout.
 */
namespace BrabeZa.Client.Windows.X3
{
   using System.Windows;
   using System.Windows.Controls;

   public partial class LoadingView : UserControl
   {
      public LoadingView()
      {
         // Without this call the controls declared in XAML are never created.
         this.InitializeComponent();
      }
   }
}
