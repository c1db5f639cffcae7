/*
 * Loads and animates one background's elements, running its animation in Update (once per rendered
 * frame) instead of per physics step. Start finds the manager objects, creates every element
 * hidden and transparent, and has the manager show those for the unlocked levels. Elements 1 to 36
 * bob in groups, elements 78 to 83 spin, and elements 37 to 77 are slid into place during PLAY.
 * The fade set is faded in during PLAY. Reaching DIE with the last element active records
 * completion once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;

public class bgGoaScript : MonoBehaviour {

	backgroundManagerScriptNoLock backgroundmanager;
	sceneManagerScript scenemanager;
	bool bobbing1;
	bool bobbing2;
	bool bobbing3;
	bool bobbing4;
	bool bobbing5;
	bool bobbing6;


	Color tempColor;
	Vector3 tempPosition;

	/// <summary>
	/// Indices up to 83 are used directly, so _SIZEBG3 must be at least 84.
	/// </summary>
	GameObject[] currBGArray = new GameObject[CONSTANTS._SIZEBG3];
	Vector3[]  currBGPositions = new Vector3[CONSTANTS._SIZEBG3];
	bool[] isBGFade = new bool[CONSTANTS._SIZEBG3];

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

	void Update()
	{	
		// Even indices spin forward and odd ones backward; for example, 78 turns forward and 79
		// backward.
		for (int i = 78; i <= 83; i++) {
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

		// Each group's bob starts once, when the group's last member becomes active. The groups
		// are 1 to 7 (triggered by 7), 8 to 12 (by 12), 13 to 19, 20 to 26, 27 to 31 and 32 to 36.
		// Members shown earlier stay still until then.
		if(currBGArray[7].activeSelf && !bobbing1)
		{
			for(int i=1;i<=7;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.5f,2.5f,0.0f);
			}
			bobbing1 = true;
		}
		if(currBGArray[12].activeSelf && !bobbing2)
		{
			for(int i=8;i<=12;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.7f,2.8f,0.0f);
			}
			bobbing2 = true;
		}
		if(currBGArray[19].activeSelf && !bobbing3)
		{
			for(int i=13;i<=19;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.7f, 3f,0.0f);
			}
			bobbing3 = true;
		}

		if(currBGArray[26].activeSelf && !bobbing4)
		{
			for(int i=20;i<=26;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.7f, 3f,0.0f);
			}
			bobbing4 = true;
		}
		if(currBGArray[31].activeSelf && !bobbing5)
		{
			for(int i=27;i<=31;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.7f, 3f,0.0f);
			}
			bobbing5 = true;
		}

		if(currBGArray[36].activeSelf && !bobbing6)
		{
			for(int i=32;i<=36;i++)
			{
				backgroundmanager.tweenBobNew(currBGArray[i],0.5f,3.5f,0.0f);
			}
			bobbing6 = true;
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {

			// Elements 37 to 77 are the non-fade range. They are held opaque and moved toward
			// their saved positions, and hidden ones are set to y = -13 on every frame.
			for(int i = 37 ; i <= 77; i++) {
				if(currBGArray[i].activeSelf) {
					backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
				}
				else
				{
					tempPosition = currBGArray[i].transform.position;
					tempPosition.y = -13f;
					currBGArray[i].transform.position = tempPosition;
				}
			}
			// The two fade loops cover exactly the loader's fade set: 0 to 36 and 78 to 83.
			for(int i = 0 ; i <= 36; i++) {
				if(isBGFade[i] && currBGArray[i].activeSelf) {
					if(currBGArray[i].GetComponent<Image>().color.a < 1f) {
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}
			for(int i = 78 ; i <= 83; i++) {
				if(isBGFade[i] && currBGArray[i].activeSelf) {
					if(currBGArray[i].GetComponent<Image>().color.a < 1f) {
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}
		}
		
		// The CompletedBg key for the current background makes the unlock and both writes happen
		// only once.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf) {			
			if(PlayerPrefs.GetInt("CompletedBg" + backgroundmanager.getCurrentBG()) == 0)
			{
				// all stars has been collected
				backgroundmanager.unlockBackground(4);
				PlayerPrefs.SetInt("isCurrentBGComplete",1);
				PlayerPrefs.SetInt("CompletedBg" + backgroundmanager.getCurrentBG(),1);
			}
		}
	}

	void showAdsRequest(){
		if(PlayerPrefs.GetInt("DISABLEADS") == 0)
		{
			backgroundmanager.showRemoveAdRequest();
		}
	}

	void loadAllBackgroundElements(int currbg){
		for(int i = 0; i < CONSTANTS._SIZEBG3; i++)
		{
			// No position or rotation is given, so the prefab's own values are used before the
			// element is reparented.
			GameObject newBGElem = (GameObject)Instantiate(Resources.Load(pathbg + currbg + "/bg" + currbg + "_" + i));
			newBGElem.name = "bg" + currbg + "_" + i;
			newBGElem.transform.SetParent(this.transform,false);
			Vector3 tempV3 = newBGElem.transform.position;
			tempV3.z = 0.0f;
			newBGElem.transform.position = tempV3;
			tempColor = newBGElem.GetComponent<Image>().color;
			tempColor.a = 0f;
			newBGElem.GetComponent<Image>().color = tempColor;
			currBGPositions[i] = newBGElem.transform.position;
			newBGElem.SetActive(false);

			// The fade set is 0 to 36 and everything from 78 on; elements 37 to 77 are placed by
			// translation instead.
			if(i <=36 || i >= 78) 
			{
				isBGFade[i] = true;
			}
			else
			{
				isBGFade[i] = false;
			}
			currBGArray[i] = newBGElem;
		}
		CONSTANTS._CURRENTBGSIZE = CONSTANTS._SIZEBG3;	
	}
}
