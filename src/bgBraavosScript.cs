/*
 * Loads and animates the elements of one background with its own index sets. Start finds the
 * manager objects, creates every element hidden and transparent, and has the manager show the
 * elements for the levels already unlocked. Each physics step spins elements 21 to 28 and starts
 * one-time bobs. During PLAY it fades in the fade set and slides or shakes every active element
 * from index 1 up toward its saved position. Reaching DIE with the last element active records
 * completion once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;

public class bgBraavosScript : MonoBehaviour {

	backgroundManagerScriptNoLock backgroundmanager;
	sceneManagerScript scenemanager;

	Color tempColor;
	Vector3 tempPosition;

	/// <summary>
	/// Flags that make each bob start only once; bobbing7 and 8 guard elements 1 and 2, and
	/// bobbing1 to 6 guard elements 44 to 49.
	/// </summary>
	bool bobbing1;
	bool bobbing2;
	bool bobbing3;
	bool bobbing4;
	bool bobbing5;
	bool bobbing6;
	bool bobbing7;
	bool bobbing8;

	/// <summary>
	/// FixedUpdate indexes up to 49, so _SIZEBG8 must be at least 50.
	/// </summary>
	GameObject[] currBGArray = new GameObject[CONSTANTS._SIZEBG8];
	Vector3[]  currBGPositions = new Vector3[CONSTANTS._SIZEBG8];
	bool[] isBGFade = new bool[CONSTANTS._SIZEBG8];

	string pathbg = CONSTANTS._BGPATH;
	// Use this for initialization
	void Start () {

		backgroundmanager = GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		loadAllBackgroundElements(backgroundmanager.getCurrentBG());

		//set element to visible and opacitei
		for(int i = 0 ; i < backgroundmanager.getCurrentLevelsUnlockedForBG() ; i++)
		{
			backgroundmanager.setLockedOpacityElement(currBGArray[i]);
			backgroundmanager.setLockedScaleElement(currBGArray[i]);
			backgroundmanager.setElementsVisible(currBGArray[i]);
		}

	}

	void loadAllBackgroundElements(int currbg){
		for(int i = 0; i < CONSTANTS._SIZEBG8; i++)
		{
			GameObject newBGElem = (GameObject)Instantiate(Resources.Load(pathbg + currbg + "/bg" + currbg + "_" + i), Vector3.zero, Quaternion.identity);
			newBGElem.name = "bg" + currbg + "_" + i;
			newBGElem.transform.SetParent(this.transform,false);
			Vector3 tempV3 = newBGElem.transform.position;
			tempV3.z = 0.0f;
			newBGElem.transform.position = tempV3;
			tempColor = newBGElem.GetComponent<Image>().color;
			tempColor.a = 0f;
			newBGElem.GetComponent<Image>().color = tempColor;
			currBGPositions[i] = newBGElem.transform.position;
			// The fade set is 0, 13, 17 to 28 and 32 to 50. Elements outside it are held opaque
			// during PLAY and parked at y = -13 while hidden.
			if(i == 0 ||(i == 13) ||(i >= 17 && i <= 28) || (i >= 32 && i <=50)) 
			{
				isBGFade[i] = true;
			}
			else
			{
				isBGFade[i] = false;
			}
			newBGElem.SetActive(false);
			currBGArray[i] = newBGElem;
		}
		CONSTANTS._CURRENTBGSIZE = CONSTANTS._SIZEBG8;
	}

	void FixedUpdate()
	{	
		// Elements 21 to 28 spin, even indices forward and odd ones backward; for example, 22
		// turns forward and 23 backward.
		for (int i = 21; i <= 28; i++) {
			if(currBGArray[i].activeSelf)
			{
				if(i%2 == 0) {
					backgroundmanager.rotateElement(currBGArray[i],Vector3.forward);
				}
				else {
					backgroundmanager.rotateElement(currBGArray[i],-Vector3.forward);
				}
			}
		}

		if(currBGArray[1].activeSelf && !bobbing7)
		{
			backgroundmanager.tweenBobNew(currBGArray[1],0.2f,1.8f,0.0f);
			bobbing7 = true;
		}
		if(currBGArray[2].activeSelf && !bobbing8)
		{
			backgroundmanager.tweenBobNew(currBGArray[2],0.3f, 2f,0.0f);
			bobbing8 = true;
		}

		if(currBGArray[44].activeSelf && !bobbing1)
		{
			backgroundmanager.tweenBobNew(currBGArray[44],0.2f,1.5f,0.0f);
			bobbing1 = true;
		}
		// This is the only bob in this class that passes a non-zero last argument (0.1).
		if(currBGArray[45].activeSelf && !bobbing2)
		{
			backgroundmanager.tweenBobNew(currBGArray[45],0.4f,1.8f, 0.1f);
			bobbing2 = true;
		}
		if(currBGArray[46].activeSelf && !bobbing3)
		{
			backgroundmanager.tweenBobNew(currBGArray[46],0.3f, 2f,0.0f);
			bobbing3 = true;
		}
		if(currBGArray[47].activeSelf && !bobbing4)
		{
			backgroundmanager.tweenBobNew(currBGArray[47],0.4f,2f,0.0f);
			bobbing4 = true;
		}
		if(currBGArray[48].activeSelf && !bobbing5)
		{
			backgroundmanager.tweenBobNew(currBGArray[48],0.3f,2f,0.0f);
			bobbing5 = true;
		}
		if(currBGArray[49].activeSelf && !bobbing6)
		{
			backgroundmanager.tweenBobNew(currBGArray[49],0.2f,1.5f,0.0f);
			bobbing6 = true;
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			// Active fade elements are raised through fadeInElement until their alpha reaches 1.
			for(int i = 0 ; i < currBGArray.Length; i++) {
				if(isBGFade[i] && currBGArray[i].activeSelf) {
					if(currBGArray[i].GetComponent<Image>().color.a < 1f) {
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}

			// The loop starts at 1, so element 0 is never moved. Non-fade elements are forced
			// opaque. Elements 4 to 12 and 30 to 31 move with a shake, and every other active
			// element moves plainly toward its saved position.
			for(int i = 1 ; i < CONSTANTS._SIZEBG8; i++) {
				if(currBGArray[i].activeSelf) {
					if(!isBGFade[i])
					{
						backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					}

					if((i >=4 && i <=12) || (i >= 30 && i <= 31))
					{
						backgroundmanager.translateElementWithShake(currBGArray[i],currBGPositions[i],0.025f,0.1f,0f);
					} else {
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}
				}
				else
				{
					if(!isBGFade[i])
					{
						// The position is written only when it differs, so an element already
						// parked at y = -13 is left alone.
						if(currBGArray[i].transform.position.y != -13f)
						{
							tempPosition = currBGArray[i].transform.position;
							tempPosition.y = -13f;
							currBGArray[i].transform.position = tempPosition;
						}
					}
				}
			}
		}
		
		// This runs when the scene is in DIE with the last element shown. The CompletedBg key for
		// the current background makes the unlock and both writes happen only once.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf) {			
			if(PlayerPrefs.GetInt("CompletedBg" + backgroundmanager.getCurrentBG()) == 0)
			{
				// all stars has been collected
				backgroundmanager.unlockBackground(9);
				PlayerPrefs.SetInt("isCurrentBGComplete",1);
				PlayerPrefs.SetInt("CompletedBg" + backgroundmanager.getCurrentBG(),1);
			}
		}
	}

	void showAdsRequest(){
		// GetInt returns 0 for a missing key, so the prompt is also requested when DISABLEADS has
		// never been set.
		if(PlayerPrefs.GetInt("DISABLEADS") == 0)
		{
			backgroundmanager.showRemoveAdRequest();
		}
	}
}
