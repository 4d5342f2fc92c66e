/*
 * Shortens whole amounts to one decimal with a K, M or B suffix, so 1234567 becomes "1.2M";
 * amounts below a thousand, including negatives, or from a trillion up stay as rounded integers.
 */
using UnityEngine;

namespace com.quavovel.util{
public static class MoneyFormat{
	
	public static string toMillionFormat(double floatNumber){
		
		long thousand = 1000L;
		long million = 1000000L;
		long billion = 1000000000L;
		long trillion= 1000000000000L;
		
		long number=(long)System.Math.Round(floatNumber);
		if(number >= thousand && number <million){
			return calculateFraction(number, thousand).ToString() + "K";
		}else if(number >= million && number <billion){
			return calculateFraction(number, million).ToString() + "M";
		}else if(number >=billion && number<trillion){
			return calculateFraction(number, billion).ToString() + "B";
		}else {
			return number.ToString();
		}
	}
	
	public static float calculateFraction(long number, long divisor){
		
		// Scaling by ten and adding half the divisor rounds to the nearest tenth:
		// (12345670+500000)/1000000 is 12, which then becomes 1.2.
		long rem = (number*10 + divisor/2)/divisor;
		float val = rem/10f;
		
		return val;
	}
}

}//namespace
