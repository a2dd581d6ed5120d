/*
 * Base screen carrying a busy flag and a busy message for views to bind to. Each setter returns
 * early on an unchanged value, so bindings are notified only on real changes.
 */
using System.Linq.Expressions;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows.X3
{
    public class ViewModelWithBusyIndicatorBase : Screen
    {
        private bool _isBusy;
        private string _busyMsg;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (value == _isBusy)
                {
                    return;
                }

                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        public string BusyMsg
        {
            get { return _busyMsg; }
            set
            {
                if (value == _busyMsg)
                {
                    return;
                }

                _busyMsg = value;
                NotifyOfPropertyChange(() => BusyMsg);
            }
        }
    }
}
