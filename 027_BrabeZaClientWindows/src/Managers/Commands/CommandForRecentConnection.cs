/*
 * A menu command for one recent connection location: it shows the location's localized name under
 * a localized group label in demi-bold, and on execution stores that location in the app context
 * before running the base transition.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public class CommandForRecentConnection : TransitionBasedCommand<ApplicationStatus>
    {
        private readonly Location _location;
        private IAppContext _context;

        public CommandForRecentConnection(
            IStateTransition<ApplicationStatus> transition,
            IAppContext context,
            Location location,
            ApplicationStatus status) : base(transition, status)
        {
            Guard.NotNull(() => location, location);
            _context = context;
            Title = () => location.LocalizedName;
            GroupName = () => LanguageHelper.ReadKey("systray_connect_to.button_label");
            FontWeight = System.Windows.FontWeights.DemiBold;
            _location = location;
        }

        /// <summary>
        /// The incoming parameter is ignored; the base Execute is called with null after the
        /// context's Location has been replaced.
        /// </summary>
        public override void Execute(object parameter)
        {
            _context.Location = _location;
            base.Execute(null);
        }
    }
}
