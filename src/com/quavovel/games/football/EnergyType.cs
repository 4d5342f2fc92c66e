/*
 * Serializable byte enum of energy kinds, Refil at zero and LevelUp at one.
 */
using UnityEngine;
using System;

namespace com.quavovel.games.football
{
    [Serializable]
    public enum EnergyType : byte
    {
       Refil,
       LevelUp
    }

}
