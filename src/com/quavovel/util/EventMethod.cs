/*
 * Enum naming three Unity lifecycle callbacks: OnEnable, Awake and Start.
 */
namespace com.quavovel.util
{
    public enum EventMethod
    {
       OnEnable,
	   Awake,
	   Start
    }

}
