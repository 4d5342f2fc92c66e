/*
 * Contract that maps a current state string to a level index.
 */
namespace com.quavovel.util
{
    public interface ILoadLevel
    {
        int getLevelIndex(string currentState);
    }
}
