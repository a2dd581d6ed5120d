/*
 * Caliburn.Micro screen that adds no behavior to the base Screen lifecycle.
 */
namespace BrabeZa.Client.Windows.X3
{
   using Caliburn.Micro;
   using BrabeZa.Client.Utils;
   using log4net;

   public class LoadingViewModel : Screen, ILoadingViewModel { }
}
