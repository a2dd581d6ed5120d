/*
 * Sends prompt and cancel requests for a context property as events on the UI thread. The property
 * is given as an expression over IAppContext; a request carries it with a show flag. Handlers call
 * Is to check whether a request names the member they watch, so two separate lambdas such as c =>
 * c.CurrentState match because they resolve to the same member.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Caliburn.Micro;

namespace BrabeZa.Client.Windows
{
    public interface IUIAppContextBase : INotifyPropertyChanged
    {
        void PromptUpdate<T>(Expression<Func<IAppContext, T>> exp);
        void CancelPromptUpdate<T>(Expression<Func<IAppContext, T>> exp);
    }

    public class UIAppContextBase : PropertyChangedBase, IUIAppContextBase
    {
        /// <summary>
        /// The event aggregator carries every request; the class keeps no other state.
        /// </summary>
        private IEventAggregator _events;

        public UIAppContextBase(IEventAggregator events)
        {
            _events = events;
        }

        public void PromptUpdate<T>(Expression<Func<IAppContext, T>> exp)
        {
            _events.PublishOnUIThread(new ContextPromptUpdateRequest<T>(exp, true));
        }

        public void CancelPromptUpdate<T>(Expression<Func<IAppContext, T>> exp)
        {
            _events.PublishOnUIThread(new ContextPromptUpdateRequest<T>(exp, false));
        }

        public class ContextPromptUpdateRequest<T>
        {
            public Expression<Func<IAppContext, T>> What { get; }
            /// <summary>
            /// True for a prompt request, false for a cancel request.
            /// </summary>
            public bool Show { get; set; }

            public ContextPromptUpdateRequest(Expression<Func<IAppContext, T>> what, bool show)
            {
                What = what;
                Show = show;
            }

            public bool Is(Expression<Func<IAppContext, T>> candidate)
            {
                // Compares only the member each expression resolves to, not the expressions
                // themselves.
                return What.GetMemberInfo().Equals(candidate.GetMemberInfo());
            }
        }
    }
}
