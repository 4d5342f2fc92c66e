/*
 * Callback contract that receives a transform and the collider it entered, on a trigger entry.
 */
using UnityEngine;

namespace com.quavovel.util
{
    public interface IPassTriggerEvent
    {
        void OnEnterTrigger(Transform passObj, Collider other);
    }
}
