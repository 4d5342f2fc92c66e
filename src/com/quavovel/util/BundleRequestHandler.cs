/*
 * Holds the object that the coroutine form of loadAsset writes when an asynchronous load finishes;
 * clear resets it between loads.
 */
namespace com.quavovel.util
{
    public class BundleRequestHandler
    {
        #region Public Properties

        public UnityEngine.Object bundleObj;

        #endregion

        #region Public Methods

        public void clear()
        {
            bundleObj = null;
        }
        #endregion
    }
}
