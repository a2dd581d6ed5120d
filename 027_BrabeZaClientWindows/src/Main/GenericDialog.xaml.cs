/*
 * Declares a dialog window whose text, button labels, button flags and extra content are exposed
 * as WPF dependency properties. XAML templates and styles can bind to these properties, and
 * callers can set them before the window is shown. Each CLR property is a thin wrapper that reads
 * and writes through GetValue and SetValue on its registered property, so values from code,
 * bindings and styles share one store. The class has no logic of its own: the empty constructor
 * leaves every property at the default given in its registration below.
 */
using System.Windows;

namespace BrabeZa.Client.Windows.Main
{
    public class GenericDialog : Window
    {
        public string WindowTitle { 
            get { return (string)GetValue(WindowTitleProperty); } 
            set { SetValue(WindowTitleProperty, value); } 
        }

        public string OkAction
        {
            get { return (string)GetValue(OkActionProperty); }
            set { SetValue(OkActionProperty, value); }
        }

        /// <summary>
        /// Unlike CancelText, this is typed object and registered with typeof(object), so the
        /// property system does not limit the OK label to a string.
        /// </summary>
        public object OkText
        {
            get { return (string)GetValue(OkTextProperty); }
            set { SetValue(OkTextProperty, value); }
        }

        public bool IsOkDefault
        {
            get { return (bool)GetValue(IsOkDefaultProperty); }
            set { SetValue(IsOkDefaultProperty, value); }
        }

        public string CancelAction
        {
            get { return (string)GetValue(CancelActionProperty); }
            set { SetValue(CancelActionProperty, value); }
        }

        public string CancelText
        {
            get { return (string)GetValue(CancelTextProperty); }
            set { SetValue(CancelTextProperty, value); }
        }

        /// <summary>
        /// Defaults to true, the only boolean here registered with a true default; the other flags
        /// start out false.
        /// </summary>
        public bool IsCancelButtonHandled
        {
            get { return (bool)GetValue(IsCancelButtonHandledProperty); }
            set { SetValue(IsCancelButtonHandledProperty, value); }
        }

        /// <summary>
        /// Defaults to false, so anything bound to it sees the cancel option as not visible until a
        /// caller or binding sets it.
        /// </summary>
        public bool IsCancelVisible
        {
            get { return (bool)GetValue(IsCancelVisibleProperty); }
            set { SetValue(IsCancelVisibleProperty, value); }
        }

        public string MessageText
        {
            get { return (string)GetValue(MessageTextProperty); }
            set { SetValue(MessageTextProperty, value); }
        }

        public string CaptionText
        {
            get { return (string)GetValue(CaptionTextProperty); }
            set { SetValue(CaptionTextProperty, value); }
        }

        public string DontShowAgainText
        {
            get { return (string)GetValue(DontShowAgainTextProperty); }
            set { SetValue(DontShowAgainTextProperty, value); }
        }

        /// <summary>
        /// Holds the state of the don't-show-again choice, default false. It is separate from
        /// IsDontShowAgainVisible, which bindings can use to decide whether the option is shown at
        /// all.
        /// </summary>
        public bool DontShowAgainValue
        {
            get { return (bool)GetValue(DontShowAgainValueProperty); }
            set { SetValue(DontShowAgainValueProperty, value); }
        }

        public bool IsDontShowAgainVisible
        {
            get { return (bool)GetValue(IsDontShowAgainVisibleProperty); }
            set { SetValue(IsDontShowAgainVisibleProperty, value); }
        }

        /// <summary>
        /// Typed object so that any element or data object can be placed in the dialog as extra
        /// content.
        /// </summary>
        public object AdditionalContent
        {
            get { return (object)GetValue(AdditionalContentProperty); }
            set { SetValue(AdditionalContentProperty, value); }
        }

        public GenericDialog()
        {
        }

        /// <summary>
        /// Each registration names the wrapper property, its value type, this owner type and a
        /// default. The name string must match the wrapper's name for XAML bindings to resolve, and
        /// the registered type fixes which values SetValue accepts.
        /// </summary>
        public static readonly DependencyProperty WindowTitleProperty = DependencyProperty.Register("WindowTitle", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty OkActionProperty = DependencyProperty.Register("OkAction", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty OkTextProperty = DependencyProperty.Register("OkText", typeof(object), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty IsOkDefaultProperty = DependencyProperty.Register("IsOkDefault", typeof(bool), typeof(GenericDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty CancelActionProperty = DependencyProperty.Register("CancelAction", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty CancelTextProperty = DependencyProperty.Register("CancelText", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty IsCancelButtonHandledProperty = DependencyProperty.Register("IsCancelButtonHandled", typeof(bool), typeof(GenericDialog), new PropertyMetadata(true));
        public static readonly DependencyProperty IsCancelVisibleProperty = DependencyProperty.Register("IsCancelVisible", typeof(bool), typeof(GenericDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty MessageTextProperty = DependencyProperty.Register("MessageText", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty CaptionTextProperty = DependencyProperty.Register("CaptionText", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty DontShowAgainTextProperty = DependencyProperty.Register("DontShowAgainText", typeof(string), typeof(GenericDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty DontShowAgainValueProperty = DependencyProperty.Register("DontShowAgainValue", typeof(bool), typeof(GenericDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty IsDontShowAgainVisibleProperty = DependencyProperty.Register("IsDontShowAgainVisible", typeof(bool), typeof(GenericDialog), new PropertyMetadata(false));
        public static readonly DependencyProperty AdditionalContentProperty = DependencyProperty.Register("AdditionalContent", typeof(object), typeof(GenericDialog), new PropertyMetadata(null));
    }
}
