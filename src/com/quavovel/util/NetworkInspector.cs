/*
 * Runs network checks and text downloads as coroutines on a lazily created singleton, reporting
 * through callbacks. The singleton object is not kept across scene loads; OnDestroy clears it so
 * the next access builds a new one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

namespace com.quavovel.util{

public class NetworkInspector : MonoBehaviour, IManager {
	static NetworkInspector _Instance;
	public static NetworkInspector Instance{
		get{
			if(_Instance == null){
				GameObject go = new GameObject("NetworkInspector");
				_Instance = go.AddComponent<NetworkInspector>();
			}
			return _Instance;
		}
	}
	void OnDestroy(){
		_Instance = null;
	}

	public void isInternetWorking(UnityAction<bool> onComplete){
		StartCoroutine(isInternetConnected(onComplete));
	}

	public void onInternetWorking(UnityAction onComplete){
		StartCoroutine(onInternetConnected(onComplete));
	}
	
	public void downloadTextFile(string url, UnityAction<string> onComplete = null, int numTry=-1){
		StartCoroutine(loadTextFile(url, onComplete, numTry));
	}
	
	IEnumerator isInternetConnected(UnityAction<bool> onComplete = null){
		using (WWW www = new WWW ("www.google.com")) {
			yield return www;
			if(onComplete!=null)onComplete(www.error == null);
		}
	}
	
	IEnumerator onInternetConnected(UnityAction onComplete = null){
		for(int  i = 0; ; i++){
			using (WWW www = new WWW ("www.google.com")) {
				yield return www;
				// On failure it waits one frame and tries again, so onComplete fires only after a
				// request succeeds.
				if(www.error != null) yield return null;
				else {
					if(onComplete!=null)onComplete();
					break;
				}
			}
		}
	}
	
	IEnumerator loadTextFile (string url, UnityAction<string> onComplete=null, int numTry=-1){
		while(true){
			using (WWW www = new WWW(url)) {
				yield return www;
				if(www.error!=null){
					// numTry -1 retries forever; a positive count allows that many retries, so 2
					// gives three requests before onComplete(null).
					if(numTry==0){
						if(onComplete!=null)onComplete(null);
						break;
					}else{
						// Waits for a connectivity probe before retrying; the probe's result is
						// not used.
						yield return StartCoroutine(isInternetConnected());
						numTry = numTry>0?numTry-1: numTry;
						continue;
					}
				}else{
					if(onComplete!=null)onComplete(www.text);
					break;
				}
			}
		}
	}
}
}
