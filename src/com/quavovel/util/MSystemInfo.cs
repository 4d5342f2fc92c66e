/*
 * Static system values: a lazily cached country code, which is set to "**" on first access, and
 * the local current time.
 */
using UnityEngine;

namespace com.quavovel.util{
public static class MSystemInfo  {

	private static string _CountryCode;
	public static string CountryCode{
		get{
			if(!string.IsNullOrEmpty(_CountryCode))return _CountryCode;
			
			_CountryCode="**";
			
			return _CountryCode;
		}
	}
	
	public static System.DateTime CurrentTime{
		get{
			return System.DateTime.Now;
		}
	}
}

}//end of namespace
