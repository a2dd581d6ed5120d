/*
 * Fluent setup helpers that turn a state's named transition into a TransitionBasedCommand, hand it
 * to a command manager, and return the same setup so configuration calls can keep chaining. The
 * overloads without a registration delegate use the manager's RegisterCommand; the others let the
 * caller decide how the command is added. The FontWeight overloads differ only by setting the
 * command's FontWeight.
 */
using System;
using System.Windows;
using BrabeZa.Client.Engine;
using BrabeZa.Client.Engine.Services;
using BrabeZa.Client.Windows.X3.SM;

namespace BrabeZa.Client.Windows.Managers.Commands
{
    public static class FluentSetupExtensions
    {
        private static readonly global::Common.Logging.ILog Log = global::Common.Logging.LogManager.GetLogger(typeof(FluentSetupExtensions));

        public static ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> AvailableAsCommand<TStatus, TStatusParam, TScreenBase, TInvokeTarget, TCommandManager>(
                this ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> setup, string transitionId, TCommandManager manager) where TInvokeTarget : TScreenBase where TCommandManager : ICommandManager<TStatus>
        {
            // Delegates to the explicit-registration overload, with RegisterCommand as the default
            // registration.
            return AvailableAsCommand(setup, transitionId, manager, (m, x) => m.RegisterCommand(x));
        }

        public static ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> AvailableAsCommand<TStatus, TStatusParam, TScreenBase, TInvokeTarget, TCommandManager>(
                this ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> setup, string transitionId, TCommandManager manager, Action<TCommandManager, TransitionBasedCommand<TStatus>> explicitRegistraction) where TInvokeTarget : TScreenBase where TCommandManager : ICommandManager<TStatus>
        {
            // The command takes the state's status, so it is enabled only while the application is
            // in that status. Its key is built from the status: a status Connected gives
            // command.Connected, so two transitions registered from one state get the same key.
            var cmd = new TransitionBasedCommand<TStatus>(setup.State.GetTransition(transitionId), setup.State.Status) { Key = $"command.{setup.State.Status}" };
            
            Log.Debug(h => h("AvailableAsCommand: AvailableAsCommand called for {1} (@{0})", setup.State, cmd.Title));
            
            explicitRegistraction(manager, cmd);
            return setup;
        }

        public static ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> AvailableAsCommand<TStatus, TStatusParam, TScreenBase, TInvokeTarget, TCommandManager>(
                this ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> setup, string transitionId, TCommandManager manager, FontWeight fontWeight) where TInvokeTarget : TScreenBase where TCommandManager : ICommandManager<TStatus>
        {
            // Same default registration as the first overload, passing the font weight through.
            return AvailableAsCommand(setup, transitionId, manager, (m, x) => m.RegisterCommand(x), fontWeight);
        }

        public static ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> AvailableAsCommand<TStatus, TStatusParam, TScreenBase, TInvokeTarget, TCommandManager>(
                this ITransitionsSetup<TInvokeTarget, TStatus, TStatusParam, TScreenBase> setup, string transitionId, TCommandManager manager, Action<TCommandManager, TransitionBasedCommand<TStatus>> explicitRegistraction, FontWeight fontWeight) where TInvokeTarget : TScreenBase where TCommandManager : ICommandManager<TStatus>
        {
            // Identical to the overload above, apart from setting FontWeight on the new command.
            var cmd = new TransitionBasedCommand<TStatus>(setup.State.GetTransition(transitionId), setup.State.Status) { Key = $"command.{setup.State.Status}", FontWeight = fontWeight};

            Log.Debug(h => h("AvailableAsCommand: AvailableAsCommand called for {1} (@{0})", setup.State, cmd.Title));

            explicitRegistraction(manager, cmd);
            return setup;
        }
    }
}
