/*
 * Two enums: one names the sound effects, and one names which of three targets is meant, with
 * first as zero.
 */
using UnityEngine;

namespace SwipeThrowModule
{
    public enum SoundEffects
    {
        gameStarted,
        targetHit,
        buttonClick,
        swipe,
    }

    public enum TargetNumber
    {
        first,
        second,
        third,
    }
}
