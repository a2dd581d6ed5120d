using System;

namespace BrabeZa.Client.Windows.Annotations
{
    /// <summary>
    /// How a method uses a collection, for CollectionAccessAttribute.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4
    }

    /// <summary>
    /// The condition an assertion method checks, for AssertionConditionAttribute.
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
