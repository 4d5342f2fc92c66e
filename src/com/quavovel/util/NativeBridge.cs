/*
 * Persistent singleton that calls into an Android Java helper and holds a purchase callback.
 * Instance builds a GameObject kept across scene loads on first access. The Java helper object and
 * the current Unity activity are each fetched once and cached, and every native call passes the
 * activity as its context. Calls that touch Android UI are queued onto the activity's UI thread
 * through runOnUiThread.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.Events;


namespace com.quavovel.util{
public class NativeBridge : MonoBehaviour
{
		private static NativeBridge _Instance;
		public static NativeBridge Instance{
			get{
				if(_Instance == null){
					GameObject go = new GameObject(typeof(NativeBridge).Name);
					DontDestroyOnLoad(go);
					NativeBridge obj = go.AddComponent<NativeBridge>();
					_Instance = obj;
				}
				return _Instance;
			}
		}
		
		/// <summary>
		/// Only the callback from the latest loadStore call is kept; onPurchase hands it the result
		/// string.
		/// </summary>
		UnityAction<string> onPurchaseDone;
		public void loadStore(string prodID, UnityAction<string> onPurchaseDone){
			this.onPurchaseDone = onPurchaseDone;
			
		}
		public void onPurchase(string result){
			Debug.Log("On Purchase Call " + result);
			if(onPurchaseDone != null){
				onPurchaseDone(result);
			}
		}
        
        AndroidJavaObject androidLib;
        
        AndroidJavaObject activityContext; 
        /// <summary>
        /// Caches UnityPlayer.currentActivity on first call; the AndroidJavaClass wrapper is
        /// disposed, while the returned activity object is kept.
        /// </summary>
        AndroidJavaObject getActivityContext(){
            if(activityContext == null)
					{
							using (AndroidJavaClass ajc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"))
							{
								activityContext = ajc.GetStatic<AndroidJavaObject> ("currentActivity");
							}
					}
            return activityContext;
        }
        /// <summary>
        /// Obtains the helper through its static getInstance method and keeps it for all later
        /// calls.
        /// </summary>
        AndroidJavaObject getAndroidLib() {
            if (androidLib == null)
                    {
                            using (AndroidJavaClass ajc = new AndroidJavaClass("com.quavovel.captivate.AndroidUtil"))
							{
							        if (ajc != null)
							        {
							        	androidLib=ajc.CallStatic<AndroidJavaObject>("getInstance");
							        }
							}
							
                    }
            return androidLib;
        }

        public void registerNetworkNotification() {
        }
        
        public bool CheckInternetStatus()
        {
            // Synchronous Java call; the bool returned by the helper is passed straight through.
            return getAndroidLib().Call<bool>("CheckActiveInternetConnection", getActivityContext());
        }
        
        
        /// <summary>
        /// A value of -1 shows a permission dialog, 1 registers for push, and any other value does
        /// nothing.
        /// </summary>
        public void registerForPushNotification (int pushAllowed){
	        if (pushAllowed == -1){
		        getActivityContext().Call("runOnUiThread", new AndroidJavaRunnable(() => {
			        getAndroidLib().Call("ShowDialogPopup", getActivityContext(), string.Empty, "Game Tital", "Allow", "Don't Allow");
		        }));
	        }else if (pushAllowed == 1){
		        getActivityContext().Call("runOnUiThread", new AndroidJavaRunnable(() => {
			        getAndroidLib().Call("registerForPushNotification", getActivityContext());
		        }));
	        }
        }
        
        public void hideNavigationBar(){
	        getActivityContext().Call("runOnUiThread", new AndroidJavaRunnable(() => {
		        getAndroidLib().Call("hideNavigationBar", getActivityContext());
	        }));
        }
	    
        public string getCountryCode(){
	        string countryCode = "US";
	        Debug.LogError("Sending native call for country code");
	        countryCode = getAndroidLib().Call<string>("getCountryCode",getActivityContext());
	        return countryCode;
        }
}
}//namespace
