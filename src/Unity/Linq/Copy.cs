/*
 * These enums are implicitly numbered, so FollowParent is 1 in TransformCloneType but 0 in
 * TransformMoveType.
 */
using UnityEngine;

namespace Unity.Linq
{
    public enum TransformCloneType
    {
        KeepOriginal,
        FollowParent,
        Origin,
        DoNothing
    }

    public enum TransformMoveType
    {
        FollowParent,
        Origin,
        DoNothing
    }
}
