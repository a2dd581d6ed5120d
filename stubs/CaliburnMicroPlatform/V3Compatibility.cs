// Stand-in for the Caliburn.Micro 3.x synchronous API (ActivateItem, TryClose, PublishOnUIThread...) that
// the WPF client calls, written over the served Caliburn.Micro.Core 5 asynchronous members.
using System.Threading;
using System.Threading.Tasks;

namespace Caliburn.Micro
{
    /// <summary>
    /// These methods, like the event aggregator ones below, start the asynchronous member and drop
    /// its task without awaiting it, so they return before the work ends and a failure in that task
    /// never reaches the caller, unlike the synchronous 3.x methods.
    /// </summary>
    public static class V3ScreenExtensions
    {
        public static void TryClose(this IScreen screen, bool? dialogResult = null)
        {
            switch (screen)
            {
                case Screen closable:
                    closable.TryCloseAsync(dialogResult);
                    break;
                case IClose closable:
                    closable.TryCloseAsync(dialogResult);
                    break;
            }
        }

        public static void ActivateItem(this IConductor conductor, object item)
        {
            conductor.ActivateItemAsync(item, CancellationToken.None);
        }

        public static void DeactivateItem(this IConductor conductor, object item, bool close)
        {
            conductor.DeactivateItemAsync(item, close, CancellationToken.None);
        }

        public static void Activate(this IActivate screen)
        {
            screen.ActivateAsync(CancellationToken.None);
        }

        public static void Deactivate(this IDeactivate screen, bool close)
        {
            screen.DeactivateAsync(close, CancellationToken.None);
        }
    }

    public static class V3EventAggregatorExtensions
    {
        public static void PublishOnUIThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishOnUIThreadAsync(message);
        }

        public static void PublishOnBackgroundThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishOnBackgroundThreadAsync(message);
        }

        public static void PublishOnCurrentThread(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishOnCurrentThreadAsync(message);
        }
    }
}

namespace Caliburn.Micro
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class V3ExtensionMethods
    {
        /// <summary>The member's attributes of type T (3.x ExtensionMethods.GetAttributes).</summary>
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo member, bool inherit)
        {
            return System.Attribute.GetCustomAttributes(member, inherit).OfType<T>();
        }
    }
}
