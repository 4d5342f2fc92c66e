/*
 * Contract for a zone whose state can be reset on demand.
 */
using UnityEngine;

namespace com.quavovel.util
{
    public interface IZone
    {
        void resetZoneState();
    }
}
