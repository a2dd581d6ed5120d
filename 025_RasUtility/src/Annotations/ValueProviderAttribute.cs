/*
 * Attribute for properties, fields and parameters that stores one name string, exposed through a
 * read-only property marked NotNull.
 */
using System;

namespace RasUtility.Annotations
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ValueProviderAttribute : Attribute
    {
        public ValueProviderAttribute(string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; private set; }
    }
}
