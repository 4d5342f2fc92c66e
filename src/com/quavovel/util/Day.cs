/*
 * Weekday enum numbered Sunday 0 to Saturday 6 like System.DayOfWeek, with AnyDay set apart at -1.
 */
using UnityEngine;
using System;

namespace com.quavovel.util
{
    [Serializable]
    public enum Day
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        AnyDay = -1
         
    }

}
