/*
 * Attached properties that let a PasswordBox's password take part in data binding and can block
 * user edits. Setting Attach to true hooks the box's PasswordChanged, preview text, preview key
 * and paste events, and setting it back to false unhooks them. Typed passwords flow through
 * PasswordChanged into BoundPassword. Values written to BoundPassword from a binding flow back
 * into PasswordBox.Password through its change callback. The private per-box IsUpdating flag marks
 * the first direction so the callback does not write the same value back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrabeZa.Client.Windows.X3.VPN.DedicatedIp.Controls
{
    public class BoundPasswordBox : FrameworkElement
    {
        /// <summary>
        /// Defaults to an empty string; each change, whether from a binding or from
        /// PasswordChanged, runs OnBoundPasswordPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty BoundPasswordProperty = DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(BoundPasswordBox), new FrameworkPropertyMetadata(string.Empty, OnBoundPasswordPropertyChanged));
        public static readonly DependencyProperty AttachProperty = DependencyProperty.RegisterAttached("Attach", typeof(bool), typeof(BoundPasswordBox), new PropertyMetadata(false, Attach));
        /// <summary>
        /// Set only inside PasswordChanged, for the span of its write to BoundPassword.
        /// </summary>
        private static readonly DependencyProperty IsUpdatingProperty = DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(BoundPasswordBox));
        /// <summary>
        /// Read only by the preview and paste handlers, which run only on boxes where Attach hooked
        /// them up.
        /// </summary>
        private static readonly DependencyProperty IsReadOnlyPasswordProperty = DependencyProperty.RegisterAttached("IsReadOnlyPassword", typeof(bool), typeof(BoundPasswordBox));

        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }
        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }
        public static void SetIsReadOnlyPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(IsReadOnlyPasswordProperty, value);
        }
        public static bool GetIsReadOnlyPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsReadOnlyPasswordProperty);
        }


        public static string GetBoundPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(BoundPasswordProperty);
        }

        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPasswordProperty, value);
        }

        private static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        private static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        private static void OnBoundPasswordPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                // Removing first and adding back after the write keeps the Password assignment
                // below from raising PasswordChanged into this class, and leaves at most one
                // subscription, since removing a handler that is not subscribed does nothing.
                passwordBox.PasswordChanged -= PasswordChanged;

                // True when the change came from the user typing, so Password already holds this
                // value and writing it again is skipped.
                if (!GetIsUpdating(passwordBox))
                {
                    passwordBox.Password = (string)e.NewValue;
                }

                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        private static void OnPasteCommand(object sender, DataObjectPastingEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // Cancelling the paste command keeps clipboard text out of a read-only box.
            if (GetIsReadOnlyPassword(passwordBox))
            {
                e.CancelCommand();
            }
        }

        private static void PasswordBoxOnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            // Marking the composition handled stops the typed characters from reaching the box.
            if (GetIsReadOnlyPassword(passwordBox))
            {
                e.Handled = true;
            }
        }

        private static void PasswordBoxOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var passwordBox = sender as PasswordBox;
            if (GetIsReadOnlyPassword(passwordBox))
            {
                // Prevent password reveal via Left Control
                if (e.SystemKey == Key.LeftCtrl)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs on every change of Attach; only PasswordBox targets are affected and other elements
        /// are ignored.
        /// </summary>
        private static void Attach(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is PasswordBox passwordBox))
                return;

            // Unhooking on a true-to-false change and hooking on a false-to-true change keeps each
            // handler subscribed at most once per box.
            if ((bool)e.OldValue)
            {
                passwordBox.PasswordChanged -= PasswordChanged;
                passwordBox.PreviewTextInput -= PasswordBoxOnPreviewTextInput;
                passwordBox.PreviewKeyDown -= PasswordBoxOnPreviewKeyDown;
                DataObject.RemovePastingHandler(passwordBox, (DataObjectPastingEventHandler)OnPasteCommand);
            }

            if ((bool)e.NewValue)
            {
                passwordBox.PasswordChanged += PasswordChanged;
                passwordBox.PreviewTextInput += PasswordBoxOnPreviewTextInput;
                passwordBox.PreviewKeyDown += PasswordBoxOnPreviewKeyDown;
                DataObject.AddPastingHandler(passwordBox, (DataObjectPastingEventHandler)OnPasteCommand);
            }
        }

        private static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                // The flag is raised around the write so the resulting
                // OnBoundPasswordPropertyChanged call sees it and leaves Password untouched.
                SetIsUpdating(passwordBox, true);
                SetBoundPassword(passwordBox, passwordBox.Password);
                SetIsUpdating(passwordBox, false);
            }
        }
    }
}
