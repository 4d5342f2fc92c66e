/*
 * Serializable enum of coin results; Random is zero, so an unset field reads as Random.
 */
using UnityEngine;
using System;

namespace com.quavovel.util
{
    [Serializable]
    public enum CoinOutPut
    {
        Random,
        Head,
        Tail
    }
}
