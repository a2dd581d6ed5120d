/*
 * Base for INotifyPropertyChanged view models; Set assigns a backing field and raises
 * PropertyChanged only when the value actually changed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrabeZa.Client.Setup.Bootstrapper.UI.Framework
{
    public class PropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Compares with object.Equals, so assigning an equal value raises nothing and returns
        /// false. CallerMemberName fills in the calling property's name.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(field, value))
            {
                return false;
            }

            field = value;

            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
