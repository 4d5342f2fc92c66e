/*
 * Generic delegate that takes a U and returns a T; the result type is listed first.
 */
using UnityEngine;

namespace com.quavovel.util
{
    public delegate T GameAction<T, U>(U obj);
}
