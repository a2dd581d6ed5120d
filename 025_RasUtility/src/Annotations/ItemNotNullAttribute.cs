using System;

namespace RasUtility.Annotations
{
    /// <summary>
    /// Can be appplied to symbols of types derived from IEnumerable as well as to symbols of Task
    /// and Lazy classes to indicate that the value of a collection item, of the Task.Result property
    /// or of the Lazy.Value property can never be null.
    /// </summary>
    /// <example>
    /// <code>
    /// [ItemNotNull]
    /// public List&lt;string&gt; Foo() {
    ///   return new List&lt;string&gt;
    ///   {
    ///     "str",
    ///     null // Warning: Possible 'null' assignment
    ///   };
    /// }
    /// </code>
    /// </example>
    [AttributeUsage(
      AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field |
      AttributeTargets.Parameter | AttributeTargets.Delegate)]
    public sealed class ItemNotNullAttribute : Attribute
    {
    }
}
