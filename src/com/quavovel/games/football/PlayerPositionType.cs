/*
 * Serializable byte enum of positions: O_ entries use 1 to 11, D_ entries use 101 to 111, and None
 * is zero.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football {
    [Serializable]
public enum PlayerPositionType : byte {
        None = 0,
        O_LT = 1,
        O_RT = 2,
        O_C = 3,
        O_LG = 4,
        O_RG = 5,
        O_Z = 6,
        O_X = 7,
        O_QB = 8,
        O_H = 9,
        O_T = 10,
        O_Y = 11,
        /// <summary>
        /// D_ values start at 101, leaving a gap after 11, and must stay at or below the byte limit
        /// of 255.
        /// </summary>
        D_M = 101,
        D_K = 102,
        D_E = 103,
        D_T = 104,
        D_N = 105,
        D_LC = 106,
        D_RC = 107,
        D_S = 108,
        D_W = 109,
        D_FS = 110,
        D_SS = 111
    }

}
