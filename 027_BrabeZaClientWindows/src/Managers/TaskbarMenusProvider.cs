/*
 * Builds the system-tray context menu from the application's commands and rebuilds it whenever the
 * command manager's AllCommands list changes. BuildMenus groups the visible commands with
 * separators and disabled header items. It then appends a fixed "show" command, which is also set
 * as the tray icon's default command. That show command brings the app window to the foreground
 * and rebuilds the jump list menus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.Framework;
using BrabeZa.Client.Windows.Languages;
using BrabeZa.Client.Windows.Managers.Commands;
using BrabeZa.Client.Windows.Platform;
using BrabeZa.Utils;


namespace BrabeZa.Client.Windows.Managers
{
    public class TaskbarMenusProvider
    {    
        private readonly ITaskbarManager _taskbarManager;
        private SimpleCommand _showWindowCommand;

        public TaskbarMenusProvider(ICommandManager commandManager, ITaskbarManager taskbarManager, IAppUIService appUiService, IJumplistMenuProvider jumplistMenuProvider)
        {
            _taskbarManager = taskbarManager;
            
            // Each new command list replaces the whole menu; the work is sent to the UI thread
            // because ContextMenu and MenuItem are WPF controls with thread affinity.
            commandManager.ObserveProperty(c => c.AllCommands).Subscribe(c => Caliburn.Micro.Execute.OnUIThreadAsync(async () => BuildMenus(c)));

            _showWindowCommand = new SimpleCommand
            {
                Title = () => LanguageHelper.ReadKey("systray_show_brabeza.button_label"),
                Action = () => { appUiService.BringToForeground(); jumplistMenuProvider.RebuildMenus(); },
                IsEnabled = true,
                Key = "command.show"
            };
        }


        public void BuildMenus(IList<IOurCommand<ApplicationStatus>> ourCommands)
        {
            var menu = new ContextMenu();

            var visibleCommands = ourCommands.Where(c => c.IsVisible).ToList();
            var createdHeaders = new List<string>();
            IOurCommand<ApplicationStatus>? previousCommand = null;

            foreach (var c in visibleCommands)
            {
                // This compares the GroupName delegates themselves, not the strings they return.
                if (previousCommand != null && previousCommand.GroupName != c.GroupName)
                {
                    menu.Items.Add(new Separator()); 
                }
                
                var groupName = c.GroupName?.Invoke();
                // Each header text is added only once, so a group that comes back later gets a
                // separator but no second header. Example: commands in groups A, B, A give header
                // A, item, separator, header B, item, separator, item.
                if (!string.IsNullOrEmpty(groupName) && !createdHeaders.Contains(groupName))
                {
                    menu.Items.Add(new MenuItem {Header = groupName, IsEnabled = false});
                    createdHeaders.Add(groupName);
                }

                var menuItem = CreateMenuItem(c);
                menu.Items.Add(menuItem);
                previousCommand = c;
            }

            // The show entry is preceded by a separator even when no command is visible, in which
            // case the menu opens with that separator.
            menu.Items.Add(new Separator());
            var showBrabeZa = CreateMenuItem(_showWindowCommand);
            menu.Items.Add(showBrabeZa);
            menu.SetValue(AutomationProperties.AutomationIdProperty, "express_systray");

            // Assigning the new menu drops the previous one.
            _taskbarManager.ContextMenu = menu;
            _taskbarManager.DefaultNotificationIconCommand = _showWindowCommand;
        }


        /// <returns>Menu item</returns>
        private static MenuItem CreateMenuItem(IOurCommand<ApplicationStatus> c)
        {
            // Title is read once here, so the header keeps the text from build time until the next
            // rebuild.
            var menuItem = new MenuItem { Header = c.Title() };
            if (!string.IsNullOrWhiteSpace(c.Key))
            {
                menuItem.SetValue(AutomationProperties.AutomationIdProperty, c.Key);
            }
            
            // This requires every command to also implement ICommand, or the cast throws
            // InvalidCastException.
            menuItem.Command = (ICommand)c;
            if (c.FontWeight != null)
                menuItem.FontWeight = c.FontWeight.Value;
            
            return menuItem;
        }
    }
}
