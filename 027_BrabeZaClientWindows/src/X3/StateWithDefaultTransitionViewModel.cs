/*
 * Adds one "default" action to a state-driven screen. Each time a state is activated, it takes
 * that state's transition for a null trigger and derives the button text, visibility, enabled flag
 * and style prefix from it. DefaultButton yields a coroutine step that runs the transition against
 * ExecutionTarget. Each property raises a change notification only when its value actually
 * changes.
 */
using BrabeZa.Client.Engine;
using BrabeZa.Client.Windows.X3.Shared;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Caliburn.Micro;
using BrabeZa.Client.Windows.X3.SM;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.X3
{
    public class StateWithDefaultTransitionViewModel : StateDrivenViewModelBase
    {
        protected string _defaultButtonText;
        private string _stylePrefix = "Standard";
        private IStateTransition<ApplicationStatus> _defaultTransition;
        private bool _defaultButtonVisible;
        private bool _canDoDefaultTransition = true;

        protected override void ActivateCurrentState()
        {
            base.ActivateCurrentState();
            // The transition registered for a null trigger counts as the default one, and it may
            // be absent.
            DefaultTransition = CurrentState.GetTransition(null);

            StylePrefix = DefaultTransition?.Title;
            bool isConnectingWithDefaultText = CurrentState.Status == ApplicationStatus.Connecting;

            // For example, a Connecting state with no default transition gets the text "CONNECT"
            // and a visible button, while CanDoDefaultTransition is false, so the button shows but
            // is disabled. A Disconnecting state without one is visible with null text.
            DefaultButtonText = DefaultTransition != null && !DefaultTransition.Title.IsNullOrEmpty() ? DefaultTransition.Title : (isConnectingWithDefaultText ? "CONNECT" : null);
        
            DefaultButtonVisible = DefaultTransition != null || isConnectingWithDefaultText || CurrentState.Status == ApplicationStatus.Disconnecting;
            CanDoDefaultTransition = DefaultTransition != null;
        }

        /// <summary>
        /// Virtual so derived screens can change how the text is stored or shown.
        /// </summary>
        public virtual string DefaultButtonText
        {
            get => _defaultButtonText;
            set
            {
                if (value == _defaultButtonText)
                {
                    return;
                }

                _defaultButtonText = value;
                NotifyOfPropertyChange(() => DefaultButtonText);
            }
        }

        public bool DefaultButtonVisible
        {
            get => _defaultButtonVisible;
            set
            {
                if (value.Equals(_defaultButtonVisible))
                {
                    return;
                }

                _defaultButtonVisible = value;
                NotifyOfPropertyChange(() => DefaultButtonVisible);
            }
        }

        public string StylePrefix
        {
            get => _stylePrefix;
            set
            {
                // The comparison runs before the fallback. Assigning null while the prefix is
                // "Standard" passes the check, then falls back to "Standard" and still raises a
                // notification.
                if (_stylePrefix == value)
                {
                    return;
                }

                _stylePrefix = value;
                if (_stylePrefix.IsNullOrEmpty())
                {
                    _stylePrefix = "Standard";
                }
                NotifyOfPropertyChange(() => StylePrefix);
            }
        }

        public IStateTransition<ApplicationStatus> DefaultTransition
        {
            get => _defaultTransition;
            set
            {
                // Uses object.Equals, so reference equality unless the transition type overrides
                // Equals.
                if (Equals(value, _defaultTransition))
                {
                    return;
                }

                _defaultTransition = value;
                NotifyOfPropertyChange(() => DefaultTransition);
            }
        }

        /// <summary>
        /// Wraps ExecuteDefaultTransition in a DelegateResult for Caliburn's coroutine runner.
        /// </summary>
        public virtual IEnumerable<IResult> DefaultButton()
        {
            yield return new DelegateResult(ExecuteDefaultTransition);
        }

        public bool CanDoDefaultTransition
        {
            get => _canDoDefaultTransition;
            set
            {
                if (_canDoDefaultTransition == value)
                {
                    return;
                }
                _canDoDefaultTransition = value;
                NotifyOfPropertyChange(() => CanDoDefaultTransition);
            }
        }

        /// <summary>
        /// The screen the default transition runs against: this one, or the parent for sub-screens.
        /// </summary>
        protected virtual IScreen ExecutionTarget => this;

        /// <summary>
        /// Requires DefaultTransition to be set. After an activation, that holds exactly when
        /// CanDoDefaultTransition is true.
        /// </summary>
        protected void ExecuteDefaultTransition()
        {
            DefaultTransition.Execute(ExecutionTarget);
        }
    }
}
