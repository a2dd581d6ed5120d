/*
 * Wraps one object and reaches its public instance properties by name through reflection; every
 * access looks the property up again on the target's runtime type and throws ArgumentException
 * when it is missing.
 */
using System;
using System.Reflection;

namespace BrabeZa.Utils
{
    /// <summary>
    /// Reads and writes an object's public properties by name: bag["Protocol"] = value.
    /// </summary>
    public class PropertyBag
    {
        private readonly object _target;

        public PropertyBag(object target)
        {
            // Null is refused here so GetProperty can call _target.GetType() without a check.
            _target = target ?? throw new ArgumentNullException(nameof(target));
        }

        public object this[string propertyName]
        {
            get => GetProperty(propertyName).GetValue(_target);
            // SetValue throws when the property has no setter or the value doesn't fit its type.
            set => GetProperty(propertyName).SetValue(_target, value);
        }

        public Type GetPropertyType(string propertyName)
        {
            return GetProperty(propertyName).PropertyType;
        }

        private PropertyInfo GetProperty(string propertyName)
        {
            return _target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException($"{_target.GetType().Name} has no property {propertyName}", nameof(propertyName));
        }
    }

    public static class PropertyBagExtensions
    {
        public static PropertyBag ToPropertyBag(this object target)
        {
            return new PropertyBag(target);
        }
    }
}
