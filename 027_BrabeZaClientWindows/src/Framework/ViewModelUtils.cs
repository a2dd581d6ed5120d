/*
 * Extension methods for Caliburn.Micro view models. SetProperty forwards to a shared MvvmUtils
 * helper, with the calling property's name supplied through CallerMemberName and optional hooks
 * for before and after the value is set. A params overload raises change notification for several
 * properties, in the order given.
 */
using System;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using BrabeZa.Utils;

namespace BrabeZa.Client.Windows.Framework
{
    public static class ViewModelUtils
    {
        public static bool SetProperty<T>(this PropertyChangedBase propertyChanged, ref T storage, T value,
            [CallerMemberName] string propertyName = null, Func<bool> beforeValueSet = null, Action afterValueSet = null)
        {
            return MvvmUtils.SetPropertyImpl(propertyChanged, ref storage, value, propertyName, beforeValueSet, afterValueSet);
        }

        public static void NotifyOfPropertyChange(this PropertyChangedBase propertyChanged, params string[] properties)
        {
            foreach (string property in properties)
            {
                propertyChanged.NotifyOfPropertyChange(property);
            }
        }
    }
}
