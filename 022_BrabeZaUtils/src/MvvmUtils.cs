using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading.Tasks;

namespace BrabeZa.Utils
{
    public static class MvvmUtils
    {
        /// <summary>
        /// The setter behind view-model properties: an equal value changes nothing; beforeValueSet
        /// returning false vetoes the change; otherwise the value is stored, the owner's
        /// NotifyOfPropertyChange(propertyName) is raised and afterValueSet runs. Returns whether
        /// the value was stored.
        /// </summary>
        public static bool SetPropertyImpl<T>(INotifyPropertyChanged owner, ref T storage, T value, string propertyName,
            Func<bool> beforeValueSet = null, Action afterValueSet = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            if (beforeValueSet != null && !beforeValueSet())
            {
                return false;
            }

            storage = value;
            var notify = owner.GetType().GetMethod("NotifyOfPropertyChange", new[] { typeof(string) })
                ?? throw new ArgumentException($"{owner.GetType().Name} has no NotifyOfPropertyChange(string)", nameof(owner));
            notify.Invoke(owner, new object[] { propertyName });
            afterValueSet?.Invoke();
            return true;
        }

        /// <summary>
        /// Fire-and-forget for property setters that start async work; same as DoNotWaitAsync.
        /// </summary>
        public static void ToAsyncVoid(this Task task)
        {
            task.DoNotWaitAsync();
        }

        public static StringCollection ToStringCollection(this IEnumerable<string> strings)
        {
            var collection = new StringCollection();
            if (strings != null)
            {
                foreach (var s in strings)
                {
                    collection.Add(s);
                }
            }

            return collection;
        }

        /// <summary>
        /// Same as ToDescription: the [Description] text of the value, or its name.
        /// </summary>
        public static string GetEnumDescription<TEnum>(this TEnum value) where TEnum : struct
        {
            return value.ToDescription();
        }
    }
}
