/*
 * Serializable byte enum of play kinds numbered from 1, so a default zero value matches no member.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football {
    [Serializable]
    public enum PlayBookType:byte{

        LongPass = 1,
        Running = 2,
        ShortPass = 3,
        KickOff = 4

    }


}
