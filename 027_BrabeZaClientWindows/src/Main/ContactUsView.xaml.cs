/*
 * WPF window code-behind whose constructor is empty, with no other members.
 */
using System.Windows;
using BrabeZa.Client.Windows.Framework.Windows;

namespace BrabeZa.Client.Windows.Main
{
    public partial class ContactUsView : Window
    {
        public ContactUsView()
        {
        }
    }
}
