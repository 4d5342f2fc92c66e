// Stand-in for the device's com.quavovel.captivate.AndroidUtil (Android helper behind NativeBridge): answers from this machine's network state and region; dialogs and system calls are logged.
using System.Globalization;
using System.Net.NetworkInformation;
using UnityEngine;

namespace com.quavovel.captivate
{
    public class AndroidUtil
    {
        private static AndroidUtil instance;

        public static AndroidUtil getInstance()
        {
            if (instance == null)
            {
                instance = new AndroidUtil();
            }
            return instance;
        }

        /// <summary>
        /// True when any network interface other than loopback is up.
        /// </summary>
        public bool CheckActiveInternetConnection(object activity)
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    return true;
                }
            }
            return false;
        }

        public string getCountryCode(object activity)
        {
            return RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        public void ShowDialogPopup(object activity, string message, string title, string ok, string cancel)
        {
            Debug.Log("AndroidUtil: dialog \"" + title + "\" \"" + message + "\" [" + ok + "] [" + cancel + "]");
        }

        public void registerForPushNotification(object activity)
        {
            Debug.Log("AndroidUtil: registered for push notifications");
        }

        public void hideNavigationBar(object activity)
        {
            Debug.Log("AndroidUtil: navigation bar hidden");
        }
    }
}
