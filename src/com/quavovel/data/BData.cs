using UnityEngine;

namespace com.quavovel.data
{
    /// <summary>
    /// Base of the data assets: Instance is loaded once from Resources at the path that
    /// getResrcPath() gives.
    /// </summary>
    public abstract class BData<T> : ScriptableObject where T : BData<T>
    {
        #region Public Properties

        private static T _Instance;
        public static T Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // An instance is created only to ask it for its path.
                    string path = ScriptableObject.CreateInstance<T>().getResrcPath();
                    _Instance = Resources.Load<T>(path);
                }
                return _Instance;
            }
        }

        #endregion

        #region Asset administrative methods

        public abstract string getResrcPath();

        #endregion
    }
}
