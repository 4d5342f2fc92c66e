/*
 * An empty marker interface; it declares no members to implement.
 */
namespace com.quavovel.util
{
    public interface IManager
    {
    }
}
