/*
 * Trigger that makes itself the command of its InputBinding, so when the gesture fires, Execute
 * runs the trigger's actions with the command parameter. Focusable elements carry the binding
 * themselves; other elements add it to their window once loaded and remove it when unloaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace BrabeZa.Client.Windows.Framework
{
    public class InputBindingTrigger : TriggerBase<FrameworkElement>, ICommand
    {
        public InputBinding InputBinding
        {
            get => (InputBinding)this.GetValue(InputBindingProperty);
            set => this.SetValue(InputBindingProperty, value);
        }

        public static readonly DependencyProperty InputBindingProperty = DependencyProperty.Register(
            nameof(InputBinding), typeof(InputBinding), typeof(InputBindingTrigger), new UIPropertyMetadata(null));

        protected override void OnAttached()
        {
            // InputBinding is read only here, so it must be set before the trigger is attached;
            // replacing it later rehooks nothing.
            if (InputBinding != null)
            {
                InputBinding.Command = this;

                if (AssociatedObject.Focusable)
                {
                    AssociatedObject.InputBindings.Add(InputBinding);
                }
                else
                {
                    // Shared by both handlers below, so Unloaded removes the binding from the same
                    // window Loaded added it to.
                    Window windowObject = null;

                    // Wait for the element to attach to a window before adding the input binding.
                    // Some elements could not get the parent window when they're attached.
                    AssociatedObject.Loaded += (a, b) =>
                    {
                        windowObject = Window.GetWindow(this.AssociatedObject);
                        // The Contains check stops a repeated Loaded from adding the same binding
                        // twice.
                        if (windowObject != null && !windowObject.InputBindings.Contains(InputBinding))
                        {
                            windowObject.InputBindings.Add(InputBinding);
                        }
                    };

                    AssociatedObject.Unloaded += (a, b) => windowObject?.InputBindings.Remove(InputBinding);
                }
            }

            base.OnAttached();
        }

        public bool CanExecute(object parameter)
        {
            // Always executable, so CanExecuteChanged is never raised; its empty delegate keeps it
            // non-null.
            return true;
        }

        public void Execute(object parameter)
        {
            InvokeActions(parameter);
        }

        public event EventHandler CanExecuteChanged = delegate { };
    }
}
