/*
 * Marker attribute with no members that can only be placed on parameters.
 */
using System;

namespace RasUtility.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
    }
}
