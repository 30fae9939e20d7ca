// Stand-in for the AdMob plugin: no ad service is reached and no ad is ever shown or paid; it
// prints and counts the interstitials requested.
using UnityEngine;

public class AdMobPlugin : MonoBehaviour
{
	public int interstitialRequests;

	public void RequestInterstitial()
	{
		interstitialRequests++;
		Debug.Log("AdMob: interstitial requested (" + interstitialRequests + "), none shown");
	}
}
