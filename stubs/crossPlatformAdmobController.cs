// Stand-in for the AdMob ad service controller: no ads here, an interstitial is printed.
using System;
using UnityEngine;

public class crossPlatformAdmobController : MonoBehaviour
{
	public void ShowInterstitial() { Console.WriteLine("Ads: interstitial shown"); }
}
