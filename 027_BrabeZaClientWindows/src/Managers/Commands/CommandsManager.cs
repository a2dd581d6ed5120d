/*
 * Keeps the ordered list of commands shown to the user and adjusts their enabled and visible state
 * as the application status changes. Two fixed commands are added at construction. Registered
 * commands, up to three recent-location commands and a not-connected status line are inserted at
 * the front. Changes to recent locations or status flow into UpdateRecentLocations and
 * AdjustAllForStatus, which rebuild or adjust the list under one lock and then raise
 * PropertyChanged for AllCommands. Recent-location entries appear only once ConnectionCommand is
 * set, since they reuse its transition and status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public class CommandsManager : INotifyPropertyChanged, ICommandManager, ICommandManager<ApplicationStatus>
    {
        [Obsolete]
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards the rebuild in UpdateRecentLocations and the status pass in AdjustAllForStatus.
        /// The second is entered from inside the first, which a C# lock allows on the same thread.
        /// </summary>
        private object _syncRoot = new object();

        private readonly List<CommandForRecentConnection> _recentLocationCommands = new List<CommandForRecentConnection>();
        private TransitionBasedCommand<ApplicationStatus> _connectionCommand;
        private IList<Location> _recentLocations;

        private readonly IApplicationCoreService _vpnService;
        private readonly IAppContext _context;
        private readonly ILocationsService _locationsService;
        private readonly List<IOurCommand<ApplicationStatus>> _allCommands;
        private StatusTextCommand _notConnectedStatusCommand;

        public CommandsManager(IApplicationCoreService vpnService, IAppContext context, ILocationsService locationsService, IAppWindowManager appWindowManager)
        {
            _vpnService = vpnService;
            _context = context;
            _locationsService = locationsService;

            _allCommands = new List<IOurCommand<ApplicationStatus>>();
            AllCommands.Add(new SimpleCommand {Title = () => LanguageHelper.ReadKey("systray_contact_support.button_label"), IsEnabled = true, Action = appWindowManager.ShowHelp, GroupName = () => "", Key = "command.contact_support"});
            AllCommands.Add(new SimpleCommand {Title = () => LanguageHelper.ReadKey("systray_quit_brabeza.button_label"), IsEnabled = true, Action = () => IoC.Get<IShell>().TryQuit(), Key = "command.quit"});

            // Each new recent-locations value goes through the RecentLocations setter, which
            // rebuilds the recent-location commands.
            _locationsService.BindToProperty(x => x.RecentLocations, ls => RecentLocations = ls, causeNotify: true);

            // Each status emitted by the core service is pushed into AdjustAllForStatus.
            _vpnService.StatusChanges.Select(x => x.Status).Subscribe(AdjustAllForStatus);
        }

        private void AdjustAllForStatus(ApplicationStatus s)
        {
            lock (_syncRoot)
            {
                foreach (var iOurCommand in AllCommands)
                {
                    iOurCommand.AdjustForStatus(s);
                }

                LogCommandsInStatus(s);
                OnPropertyChanged("AllCommands");
            }
        }

        public TransitionBasedCommand<ApplicationStatus> ConnectionCommand
        {
            get { return _connectionCommand; }
            set
            {
                _connectionCommand = value;
                if (value != null)
                {
                    // Once a connection command is set, each non-null change of the current state
                    // rebuilds the recent-location entries.
                    _context.ObserveProperty(c => c.CurrentState).Where(x => x != null).Subscribe(x =>
                    {
                        UpdateRecentLocations();
                    });
                }
                else
                {
                    UpdateRecentLocations();
                }
            }
        }

        private void UpdateRecentLocations()
        {
            lock (_syncRoot)
            {
                foreach (var command in _recentLocationCommands)
                {
                    AllCommands.Remove(command);
                }
                _recentLocationCommands.Clear();

                AllCommands.Remove(_notConnectedStatusCommand);
                _notConnectedStatusCommand = null;

                // Without recent locations or a connection command, the list ends up with no
                // recent or not-connected entries, but it is still logged and announced.
                if (_recentLocations != null && ConnectionCommand != null)
                {
                    // At most three locations become commands. Their keys drop spaces, so a
                    // location named New York gets command.recent.NewYork.
                    _recentLocationCommands.AddRange(
                        _recentLocations.Take(3).Select(l => new CommandForRecentConnection(ConnectionCommand.Transition, _context, l, ConnectionCommand.Status) { Key = "command.recent." + l.Name.Replace(" ", "") })
                    );
                    _allCommands.InsertRange(0, _recentLocationCommands);

                    _notConnectedStatusCommand = new StatusTextCommand(ConnectionCommand.Status) { Title = () => LanguageHelper.ReadKey("main_screen.status_vpn_not_connected.text"), IsEnabled = false, Key = "command.not_connected" };
                    // Inserted at index 0 after the recent commands, so the list begins with the
                    // not-connected line, then up to three recent locations, then the earlier
                    // entries.
                    AllCommands.Insert(0, _notConnectedStatusCommand);

                    // Brings the new commands in line with the current status right away instead
                    // of waiting for the next status change.
                    AdjustAllForStatus(_vpnService.CurrentStatus);
                }
                LogCommandsInStatus(_vpnService.CurrentStatus);
                OnPropertyChanged("AllCommands");
            }
        }

        private string StatusGroupName()
        {
            return _context.StatusShortDescription;
        }


        private void LogCommandsInStatus(ApplicationStatus applicationStatus)
        {
            Log.Debug(h => h("UpdateRecentLocations: Updating AllCommands @{1}: {0}",
                    String.Join(", ", AllCommands.Select(x => $"[{x.Title()}, Enabled: {x.CanExecute(null)}]")),
                    applicationStatus
                    )
            );
        }

        public IList<IOurCommand<ApplicationStatus>> AllCommands
        {
            get { return _allCommands; }
        }

        private IList<Location> RecentLocations
        {
            get {
                return _recentLocations;
            }
            set
            {
                _recentLocations = value;
                UpdateRecentLocations();
            }
        }

        public void RegisterCommand(IOurCommand<ApplicationStatus> x)
        {
            // Only transition-based commands get a group name, which reads the context's short
            // status description each time it is asked for.
            var tbc = x as TransitionBasedCommand<ApplicationStatus>;
            if (tbc != null)
            {
                tbc.GroupName = StatusGroupName;
            }
            
            // Inserted at the front, so the most recently registered command comes first among the
            // registered ones.
            AllCommands.Insert(0, x);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
