/*
 * Wraps a parameterless Action as an IViewCommand. The action is required at construction, so
 * Execute always has a delegate to call.
 */
using System;

namespace BrabeZa.Client.Windows.Framework
{
    public class ViewCommand : IViewCommand
    {
        private readonly Action _action;

        public ViewCommand(Action action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public void Execute()
        {
            _action();
        }
    }
}
