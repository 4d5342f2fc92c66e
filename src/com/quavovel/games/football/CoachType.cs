/*
 * Serializable byte-backed enum of coach roles; None is zero, so an unset field reads as None.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football{
    [Serializable]
    public enum CoachType:byte{

        None = 0,
        Head = 1,
        Offense = 2,
        Defense = 3,
        SpecialTeam = 4

    }

}
