/*
 * Serializable byte enum of coin kinds; Gold is zero and thus the default.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football
{
    [Serializable]
    public enum CoinType : byte
    {
        Gold,
        Silver

    }
}
