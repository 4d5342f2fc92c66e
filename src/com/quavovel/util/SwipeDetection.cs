/*
 * Only names swipe directions; the class holds nothing but the enum.
 */
namespace com.quavovel.util
{
    public class SwipeDetection
    {
        public enum SwipeDirection
        {
            None, Left, Right, Up, Down
        }
    }
}
