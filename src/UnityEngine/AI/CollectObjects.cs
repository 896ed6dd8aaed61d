/*
 * Enumerates three collection modes; All is explicitly zero, so Volume is one and Children two.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace UnityEngine.AI
{
    public enum CollectObjects
    {
        All = 0,
        Volume,
        Children
    }
}
