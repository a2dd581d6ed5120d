/*
 * Runs the welcome flow as three pages, one active at a time: two benefit pages, then the VPN
 * setup page, resolved from IoC in that order. Next, Previous and Finish all move ActiveIndex,
 * which maps to Items. Each activation then updates HasNavigation and raises a change for
 * ActiveIndex so bound views follow.
 */
using Caliburn.Micro;
using BrabeZa.Client.Windows.Framework;

namespace BrabeZa.Client.Windows.X3.Activation.Welcome
{
    public class WelcomeViewModel : Conductor<IScreen>.Collection.OneActive, IWelcomeViewModel
    {
        private bool _hasNavigation;

        public WelcomeViewModel()
        {
            Items.AddRange(
                new IScreen[]
                {
                    IoC.Get<Benefit1ViewModel>(),
                    IoC.Get<Benefit2ViewModel>(),
                    IoC.Get<SetUpVpnViewModel>()
                });
        }

        IObservableCollection<IScreen> IWelcomeViewModel.Items
        {
            get { return Items; }
        }

        public int ActiveIndex
        {
            get
            {
                // -1 means no page is active yet, as before OnActivateAsync runs.
                return ActiveItem == null ? -1 : Items.IndexOf ( ActiveItem );
            }
            set
            {
                // Negative values such as -1 are ignored rather than activating anything.
                if ( value >= 0 )
                {
                    this.ActivateItem ( Items[value] );
                }
            }
        }

        public bool HasNavigation
        {
            get
            {
                return _hasNavigation;
            }
            set
            {
                this.SetProperty( ref _hasNavigation, value );
            }
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            await base.OnActivateAsync(cancellationToken);
            this.ActivateItem ( Items[0] );
        }

        public override async System.Threading.Tasks.Task ActivateItemAsync(IScreen item, System.Threading.CancellationToken cancellationToken = default)
        {
            await base.ActivateItemAsync(item, cancellationToken);
            // Navigation is hidden only on the setup page, for example index 2 after Finish.
            HasNavigation = !( item is SetUpVpnViewModel );
            NotifyOfPropertyChange( () => ActiveIndex );
        }

        public void Next()
        {
            if ( ActiveIndex < Items.Count - 1 )
            {
                // This reads the getter and assigns through the setter, so it activates the next
                // page. At index 2 of 3 the guard stops it.
                ActiveIndex++;
            }
        }

        public void Previous()
        {
            if ( ActiveIndex > 0 )
            {
                ActiveIndex--;
            }
        }

        public void Finish()
        {
            ActiveIndex = Items.Count - 1;
        }
    }
}
