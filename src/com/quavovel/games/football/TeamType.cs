/*
 * Serializable byte enum for a side, where Offense is zero and so the default.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football {
    [Serializable]
    public enum TeamType:byte
    {
        Offense = 0,
        Defense = 1
    }

}
