/*
 * Loads and animates one background's elements, sending each hidden non-fade element to its own
 * off-screen spot. Start finds the manager objects, creates every element hidden and transparent,
 * and has the manager show the elements for the unlocked levels. Each physics step starts one-time
 * bobs for elements 1 to 6 and 62 to 64. During PLAY it fades in the fade set and slides or shakes
 * every active element from index 1 toward its saved position. Reaching DIE with the last element
 * active records completion once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;

public class bgKingsLandingScript : MonoBehaviour {

	backgroundManagerScriptNoLock backgroundmanager;
	sceneManagerScript scenemanager;

	Color tempColor;
	Vector3 tempPosition;

	/// <summary>
	/// Flags that make each bob start only once; bobbing4 to 9 guard elements 1 to 6, and bobbing1
	/// to 3 guard elements 62 to 64.
	/// </summary>
	bool bobbing1;
	bool bobbing2;
	bool bobbing3;
	bool bobbing4;
	bool bobbing5;
	bool bobbing6;
	bool bobbing7;
	bool bobbing8;
	bool bobbing9;

	/// <summary>
	/// Index 66 is used in the fade set, so _SIZEBG7 must be at least 67.
	/// </summary>
	GameObject[] currBGArray = new GameObject[CONSTANTS._SIZEBG7];
	Vector3[]  currBGPositions = new Vector3[CONSTANTS._SIZEBG7];
	bool[] isBGFade = new bool[CONSTANTS._SIZEBG7];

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
		for(int i = 0; i < CONSTANTS._SIZEBG7; i++)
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
			// The final clause matches only 66, so the fade set has ten indices: 0, 41, 42, 45,
			// 47, 48, 52, 57, 58 and 66.
			if(i == 0 ||(i == 41) ||(i == 42) || (i == 45) || (i == 47) || (i == 48) || (i == 52)
			  || (i == 57) || (i == 58) || (i >= 66 && i <= 66)) 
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
		CONSTANTS._CURRENTBGSIZE = CONSTANTS._SIZEBG7;
	}

	void FixedUpdate()
	{	
		if(currBGArray[1].activeSelf && !bobbing4)
		{
			backgroundmanager.tweenBobNew(currBGArray[1],0.2f,1.8f,0.0f);
			bobbing4 = true;
		}
		if(currBGArray[2].activeSelf && !bobbing5)
		{
			backgroundmanager.tweenBobNew(currBGArray[2],0.3f, 2f,0.0f);
			bobbing5 = true;
		}
		if(currBGArray[3].activeSelf && !bobbing6)
		{
			backgroundmanager.tweenBobNew(currBGArray[3],0.3f,2.2f,0.0f);
			bobbing6 = true;
		}
		if(currBGArray[4].activeSelf && !bobbing7)
		{
			backgroundmanager.tweenBobNew(currBGArray[4],0.3f,2f,0.0f);
			bobbing7 = true;
		}
		if(currBGArray[5].activeSelf && !bobbing8)
		{
			backgroundmanager.tweenBobNew(currBGArray[5],0.3f,2.2f,0.0f);
			bobbing8 = true;
		}
		if(currBGArray[6].activeSelf && !bobbing9)
		{
			backgroundmanager.tweenBobNew(currBGArray[6],0.2f,1.8f,0.0f);
			bobbing9 = true;
		}

		if(currBGArray[62].activeSelf && !bobbing1)
		{
			backgroundmanager.tweenBobNew(currBGArray[62],0.2f,1.5f,0.0f);
			bobbing1 = true;
		}
		// This is the only bob in this class that passes a non-zero last argument (0.1).
		if(currBGArray[63].activeSelf && !bobbing2)
		{
			backgroundmanager.tweenBobNew(currBGArray[63],0.4f,1.8f, 0.1f);
			bobbing2 = true;
		}
		if(currBGArray[64].activeSelf && !bobbing3)
		{
			backgroundmanager.tweenBobNew(currBGArray[64],0.3f, 2f,0.0f);
			bobbing3 = true;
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
			// opaque. Elements 8 to 11, 15 to 20 and 56 move with a shake toward their saved
			// positions, and the rest move plainly.
			for(int i = 1 ; i < CONSTANTS._SIZEBG7; i++) {
				if(currBGArray[i].activeSelf) {
					if(!isBGFade[i])
					{
						backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					}

					if((i >=8 && i <=11) || (i >= 15 && i <= 20) || (i == 56))
					{
						backgroundmanager.translateElementWithShake(currBGArray[i],currBGPositions[i],0.025f,0.1f,0f);
					} else {
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}
				}
				else
				{
					// Hidden non-fade elements are parked off screen: element 59 at x = 10,
					// elements 60 and 61 at x = -10, and all others at y = -13. Each position is
					// written only when it differs.
					if(i == 59)
					{
						if(!isBGFade[i])
						{
							if(currBGArray[i].transform.position.x != 10f)
							{
								tempPosition = currBGArray[i].transform.position;
								tempPosition.x = 10f;
								currBGArray[i].transform.position = tempPosition;
							}
						}
					} else if(i == 60 || i == 61) {
						if(!isBGFade[i])
						{
							if(currBGArray[i].transform.position.x != -10f)
							{
								tempPosition = currBGArray[i].transform.position;
								tempPosition.x = -10f;
								currBGArray[i].transform.position = tempPosition;
							}
						}
					} else {
						if(!isBGFade[i])
						{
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
		}
		
		// This runs when the scene is in DIE with the last element shown. The CompletedBg key for
		// the current background makes the unlock and both writes happen only once.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf) {			
			if(PlayerPrefs.GetInt("CompletedBg" + backgroundmanager.getCurrentBG()) == 0)
			{
				// all stars has been collected
				backgroundmanager.unlockBackground(8);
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
