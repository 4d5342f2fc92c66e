/*
 * Flag bits for Position (4), Rotation (8) and Scaling (16); All is 28, the union of these three.
 */
using UnityEngine;
using System;

namespace com.quavovel.util
{
    [Flags]    
    public enum SyncValue : byte
    {
        None = 2,
        All = 28,
        Position = 4,
        Rotation = 8,
        Scaling = 16
    }
}
