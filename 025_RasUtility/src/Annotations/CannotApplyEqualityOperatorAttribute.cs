/*
 * Marker attribute with no members, allowed on classes, structs and interfaces.
 */
using System;

namespace RasUtility.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
    }
}
