/*
 * Callback contract invoked with the direction of a detected swipe.
 */
using UnityEngine;

namespace com.quavovel.util
{
    public interface ISwipeDetection
    {
        void onSwipe(SwipeDetection.SwipeDirection direction);
    }
}
