/*
 * Serializable byte enum of player roles; the first group uses 1 to 4, the second 20 to 23, and
 * None is zero.
 */
using System;
using com.quavovel.util;

namespace com.quavovel.games.football
{
    [Serializable]
    public enum PlayerType : byte
    {
        None = 0,
        QB = 1,
        WR = 2,
        OL = 3,
        RB=4,
        CB = 20,
        SF = 21,
        DL = 22,
        ML=23
        
    }

}
