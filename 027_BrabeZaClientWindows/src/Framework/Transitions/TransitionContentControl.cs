/*
 * A ContentControl that plays storyboards when its content is swapped. OnContentChanged keeps the
 * raw old and new content, and the presenter in the template then raises ContentChangedEvent with
 * the outgoing and incoming elements, handled by PresenterOnContentChanged. An outgoing element
 * that has been detached is put back at the bottom of the PART_Host panel while its ToTransition
 * or DeactivateTransition storyboard runs, and CleanOld removes it when the storyboard completes,
 * when a new swap starts, or when a cancel is requested. The incoming element plays a
 * FromTransition matching the old content, or else its ActivateTransition. Transitions are stored
 * per element in a read-only attached list that is created on first access.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BrabeZa.Client.Windows.Framework.Transitions
{
    public class TransitionList : System.Collections.Generic.List<Transition>
    {
    }

    public class ContentChangedEventArgs : RoutedEventArgs
    {
        public DependencyObject NewContent { get; }

        public DependencyObject OldContent { get; }


        public ContentChangedEventArgs(RoutedEvent routedEvent, object source, DependencyObject newContent, DependencyObject oldContent)
            : base(routedEvent, source)
        {
            NewContent = newContent;
            OldContent = oldContent;
        }
    }

    public class TransitionContentControl : ContentControl
    {
        /// <summary>
        /// The key stays private, so only GetTransitions can store the list.
        /// </summary>
        private static readonly DependencyPropertyKey TransitionsPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("TransitionsInternal", typeof (TransitionList), typeof (TransitionContentControl),
                                                        new UIPropertyMetadata(null));

        public static readonly DependencyProperty TransitionsProperty = TransitionsPropertyKey.DependencyProperty;

        /// <summary>
        /// Panel from the template that holds the outgoing element while its storyboard plays.
        /// </summary>
        private Panel _host;
        private UIElement _currentOld;
        private Storyboard _currentOldStoryboard;
        private Storyboard _currentStoryboard;
        /// <summary>
        /// Raw content values from OnContentChanged, used only for type matching; they are not
        /// updated while DisableTransitions is true.
        /// </summary>
        private object _oldContent;
        private object _newContent;

        /// <summary>
        /// Static, so one setting applies to every instance.
        /// </summary>
        public static bool DisableTransitions { get; set; }

        public override void OnApplyTemplate()
        {
            // PART_Host must be a Panel and PART_Presenter a TransitionContentPresenter, or these
            // casts throw.
            _host = (Panel)Template.FindName("PART_Host", this);
            var presenter = (TransitionContentPresenter)Template.FindName("PART_Presenter", this);
            AddHandler(TransitionContentPresenter.ContentChangedEvent, new RoutedEventHandler(PresenterOnContentChanged));
            base.OnApplyTemplate();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            if (!DisableTransitions)
            {
                _oldContent = oldContent;
                _newContent = newContent;
            }
            base.OnContentChanged(oldContent, newContent);
        }

        private void PresenterOnContentChanged(object sender, RoutedEventArgs e)
        {
            if (DisableTransitions)
            {
                return;
            }
            // Assumes the routed event carries ContentChangedEventArgs and that both contents are
            // UIElements; otherwise the casts throw.
            var ccea = (ContentChangedEventArgs)e;
            var oldContent = (UIElement)ccea.OldContent;
            var newContent = (UIElement)ccea.NewContent;

            if (oldContent != null)
            {
                var oldFrameworkElement = oldContent as FrameworkElement;
                // Parent being null means the presenter has released the element, so it can be
                // added to the host panel.
                if (oldFrameworkElement != null && oldFrameworkElement.Parent == null)
                {
                    //last transition may haven't run out, it need to be terminated
                    CleanOld();
                    var transitions = GetTransitions(oldContent);

                    // Example: if the old element lists ToTransition with To = typeof(X) and the
                    // new content is an X, that storyboard is used; otherwise the first
                    // DeactivateTransition; with neither, nothing plays.
                    var transition = (_newContent == null ? null : (Transition)transitions.OfType<ToTransition>().FirstOrDefault(x => x.To.IsInstanceOfType(_newContent))) ??
                        transitions.OfType<DeactivateTransition>().FirstOrDefault();

                    if (transition?.Storyboard != null)
                    {
                        _currentOld = oldContent;
                        _currentOldStoryboard = transition.Storyboard;
                        // Index 0 puts the outgoing element at the bottom of the panel's drawing
                        // order.
                        _host.Children.Insert(0, _currentOld);
                        _currentOldStoryboard.Completed += OldStoryboardOnCompleted;
                        _currentOldStoryboard.Begin();
                    }
                }
            }

            if (newContent != null)
            {
                var transitions = GetTransitions(newContent) ?? Enumerable.Empty<Transition>();
                // Mirror of the outgoing case: the first FromTransition whose type matches the
                // previous content, else the first ActivateTransition.
                var transition = (_oldContent == null ? null : (Transition)transitions.OfType<FromTransition>().FirstOrDefault(x => x.From.IsInstanceOfType(_oldContent))) ??
                    transitions.OfType<ActivateTransition>().FirstOrDefault();

                if (transition?.Storyboard != null)
                {
                    _currentStoryboard = transition.Storyboard;
                    _currentStoryboard.Completed += StoryboardOnCompleted;
                    _currentStoryboard.Begin();
                }
            }
        }

        /// <summary>
        /// Unhooks itself so the storyboard can start again later without handlers piling up.
        /// </summary>
        private void StoryboardOnCompleted(object sender, System.EventArgs e)
        {
            if (_currentStoryboard != null)
            {
                _currentStoryboard.Completed -= StoryboardOnCompleted;
            }
            _currentStoryboard = null;
        }

        private void OldStoryboardOnCompleted(object sender, System.EventArgs e)
        {
            CleanOld();
        }

        /// <summary>
        /// Removes the outgoing element from the host and unhooks its storyboard; with nothing
        /// pending it only resets the fields.
        /// </summary>
        public void CleanOld()
        {
            if (_currentOld != null)
            {
                _host.Children.Remove(_currentOld);
            }
            if (_currentOldStoryboard != null)
            {
                _currentOldStoryboard.Completed -= OldStoryboardOnCompleted;
            }
            _currentOld = null;
            _currentOldStoryboard = null;
        }

        /// <summary>
        /// Reading creates and stores an empty list on first access, so even a lookup writes a
        /// value to the element.
        /// </summary>
        public static TransitionList GetTransitions(DependencyObject obj)
        {
            var transitions = (TransitionList)obj.GetValue(TransitionsProperty);
            if (transitions == null)
            {
                transitions = new TransitionList();
                obj.SetValue(TransitionsPropertyKey, transitions);
            }
            return transitions;
        }

        public static readonly DependencyProperty HasCancelTransitionRequestProperty =
            DependencyProperty.Register(
                nameof(HasCancelTransitionRequest),
                typeof(bool),
                typeof(TransitionContentControl),
                new PropertyMetadata(
                    false,
                    OnHasCancelTransitionRequestChanged));

        public bool HasCancelTransitionRequest
        {
            get { return (bool) GetValue(HasCancelTransitionRequestProperty); }
            set { SetValue(HasCancelTransitionRequestProperty, value); }
        }

        /// <summary>
        /// Only a change to true runs CleanOld; to cancel again the property must first go back to
        /// false, because setting true twice is no change and raises no callback.
        /// </summary>
        private static void OnHasCancelTransitionRequestChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool) e.NewValue == true)
            {
                ((TransitionContentControl)d).CleanOld();
            }
        }
    }
}
