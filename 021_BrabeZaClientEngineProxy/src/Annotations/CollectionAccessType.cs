/*
 * Flag set for collection access kinds; UpdatedContent equals 6, so it includes
 * ModifyExistingContent.
 */
using System;

namespace BrabeZa.Client.EngineProxy.Annotations
{
    [Flags]
    public enum CollectionAccessType
    {
        None = 0,
        Read = 1,
        ModifyExistingContent = 2,
        UpdatedContent = ModifyExistingContent | 4,
    }
}
