/*
 * Generic form of ViewCommand: wraps an Action<T> and hands Execute's argument straight to it. A
 * null action is rejected in the constructor.
 */
using System;

namespace BrabeZa.Client.Windows.Framework
{
    public class ViewCommand<T> : IViewCommand<T>
    {
        private readonly Action<T> _action;

        public ViewCommand(Action<T> action)
        {
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        public void Execute(T parameter)
        {
            _action(parameter);
        }
    }
}
