using System;

namespace BrabeZa.Client.Windows
{
    /// <summary>
    /// Marks a view that the container builds anew on every resolve instead of keeping one instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class TransientDependencyAttribute : Attribute
    {
    }
}
