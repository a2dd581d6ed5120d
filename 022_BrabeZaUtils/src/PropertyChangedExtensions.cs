using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive.Linq;
using BrabeZa.Utils.Disposables;

namespace BrabeZa.Utils
{
    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// The property's current value on subscription, then its value after every
        /// PropertyChanged for that property (or for all properties, a null or empty name).
        /// </summary>
        public static IObservable<TProp> ObserveProperty<TSrc, TProp>(this TSrc source, Expression<Func<TSrc, TProp>> property)
            where TSrc : INotifyPropertyChanged
        {
            var propertyName = property.GetMemberInfo().Name;
            var getValue = property.Compile();

            return Observable.Create<TProp>(observer =>
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    {
                        observer.OnNext(getValue(source));
                    }
                };

                source.PropertyChanged += handler;
                observer.OnNext(getValue(source));
                return new Disposable(() => source.PropertyChanged -= handler);
            });
        }

        /// <summary>
        /// Like ObserveProperty, without the current value: only the values after changes.
        /// </summary>
        public static IObservable<TProp> ObservePropertyChanges<TSrc, TProp>(this TSrc source, Expression<Func<TSrc, TProp>> property)
            where TSrc : INotifyPropertyChanged
        {
            return source.ObserveProperty(property).Skip(1);
        }

        /// <summary>
        /// Calls onChange with the property's value after each change. Disposing the result stops
        /// the calls.
        /// </summary>
        public static IDisposable HandlePropertyChange<TSrc, TProp>(this TSrc source, Expression<Func<TSrc, TProp>> property, Action<TProp> onChange)
            where TSrc : INotifyPropertyChanged
        {
            return source.BindToProperty(property, onChange);
        }

        /// <summary>
        /// Calls call at once and, while it returns false, again after each property change of
        /// source, until it returns true.
        /// </summary>
        public static void ScheduleCallWhenAvailable(this INotifyPropertyChanged source, Func<bool> call)
        {
            if (call())
            {
                return;
            }

            PropertyChangedEventHandler handler = null;
            handler = (s, e) =>
            {
                if (call())
                {
                    source.PropertyChanged -= handler;
                }
            };
            source.PropertyChanged += handler;
        }

        /// <summary>
        /// Calls onChange with the property's value after each change; with causeNotify it is also
        /// called at once with the current value. Disposing the result stops the calls.
        /// </summary>
        public static IDisposable BindToProperty<TSrc, TProp>(this TSrc source, Expression<Func<TSrc, TProp>> property, Action<TProp> onChange, bool causeNotify = false)
            where TSrc : INotifyPropertyChanged
        {
            var changes = source.ObserveProperty(property);
            return (causeNotify ? changes : changes.Skip(1)).Subscribe(onChange);
        }
    }
}
