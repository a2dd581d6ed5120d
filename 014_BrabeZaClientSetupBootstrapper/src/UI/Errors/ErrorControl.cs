/*
 * Templated WPF control that lays out an error page from bindable parts: a title, a description
 * element and two command button slots, each with caption text and a UI Automation id. Every value
 * lives in a dependency property, so a view can set or bind it and the control's template can read
 * it. The CLR properties are thin wrappers over GetValue and SetValue. No logic runs here, and the
 * control's look comes from the default style found through DefaultStyleKey.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Errors
{
    public class ErrorControl : Control
    {
        /// <summary>
        /// Registered without metadata, so each property starts as null and has no change callback.
        /// The registered name must match the wrapper's name for XAML and bindings to resolve it.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ErrorControl));
        public static readonly DependencyProperty TitleAutomationIdProperty = DependencyProperty.Register("TitleAutomationId", typeof(string), typeof(ErrorControl));
        /// <summary>
        /// Description takes a whole FrameworkElement rather than text, so callers can supply
        /// formatted content.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(FrameworkElement), typeof(ErrorControl));
        /// <summary>
        /// Command1 and Command2 are two identical button slots. The command, caption and
        /// automation id of each slot are set separately.
        /// </summary>
        public static readonly DependencyProperty Command1Property = DependencyProperty.Register("Command1", typeof(ICommand), typeof(ErrorControl));
        public static readonly DependencyProperty Command1TextProperty = DependencyProperty.Register("Command1Text", typeof(string), typeof(ErrorControl));
        public static readonly DependencyProperty Command1ButtonAutomationIdProperty = DependencyProperty.Register("Command1ButtonAutomationId", typeof(string), typeof(ErrorControl));
        public static readonly DependencyProperty Command2Property = DependencyProperty.Register("Command2", typeof(ICommand), typeof(ErrorControl));
        public static readonly DependencyProperty Command2TextProperty = DependencyProperty.Register("Command2Text", typeof(string), typeof(ErrorControl));
        public static readonly DependencyProperty Command2ButtonAutomationIdProperty = DependencyProperty.Register("Command2ButtonAutomationId", typeof(string), typeof(ErrorControl));
        
        public ErrorControl()
        {
            // Makes WPF look up the theme's default style keyed by ErrorControl; without it the
            // control would not pick up a template of its own.
            DefaultStyleKey = typeof(ErrorControl);
        }

        public string Title
        {
            // XAML and bindings write straight to the dependency property, so logic added to these
            // accessors would be skipped.
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string TitleAutomationId
        {
            get => (string)GetValue(TitleAutomationIdProperty);
            set => SetValue(TitleAutomationIdProperty, value);
        }
        
        public FrameworkElement Description
        {
            get => (FrameworkElement) GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
        
        public ICommand Command1
        {
            get => (ICommand) GetValue(Command1Property);
            set => SetValue(Command1Property, value);
        }
        
        public string Command1Text
        {
            get => (string) GetValue(Command1TextProperty);
            set => SetValue(Command1TextProperty, value);
        }

        public string Command1ButtonAutomationId
        {
            get => (string)GetValue(Command1ButtonAutomationIdProperty);
            set => SetValue(Command1ButtonAutomationIdProperty, value);
        }

        public ICommand Command2
        {
            get => (ICommand) GetValue(Command2Property);
            set => SetValue(Command2Property, value);
        }
        
        public string Command2Text
        {
            get => (string) GetValue(Command2TextProperty);
            set => SetValue(Command2TextProperty, value);
        }
        
        public string Command2ButtonAutomationId
        {
            get => (string)GetValue(Command2ButtonAutomationIdProperty);
            set => SetValue(Command2ButtonAutomationIdProperty, value);
        }
    }
}
