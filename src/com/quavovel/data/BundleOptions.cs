using System;

namespace com.quavovel.data
{
    [Serializable]
    public class BundleOptions
    {
        public string currentOS;    ///folder under Resources holding the shipped bundles
    }
}
