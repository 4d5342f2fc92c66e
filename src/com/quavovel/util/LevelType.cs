/*
 * Enum choosing whether a level is identified by its index or by its name.
 */
using System;

namespace com.quavovel.util
{
    public enum LevelType
    {
        Index, Name
    }

}
