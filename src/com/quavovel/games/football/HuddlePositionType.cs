/*
 * Serializable byte enum of huddle spots numbered 0 to 10, with C at zero as the default value.
 */
using UnityEngine;
using System;

namespace  com.quavovel.games.football {

    [Serializable]
    public enum HuddlePositionType:byte
    {
        C = 0,
        F_L=1,
        F_R=2,
        B_L=3,
        B_R=4,
        R=5,
        R_F=6,
        R_B=7,
        L=8,
        L_F=9,
        L_B=10
    }


}
