/*
 * Method-only attribute that can carry a parameter name. The parameterless constructor leaves
 * ParameterName null, and RasConnector applies it that way to OnPropertyChanged.
 */
using System;

namespace RasUtility.Annotations
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }
}
