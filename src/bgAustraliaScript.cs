/*
 * Builds one background from numbered prefabs and animates its pieces each physics step through
 * the shared background manager. Start finds the BackgroundManager and SceneManager objects and
 * loads every element of the current background hidden and transparent. It then gives the first N
 * elements to the manager to show, where N is the manager's unlocked-level count. FixedUpdate
 * spins, bobs, scales, fades or slides whichever elements are active, and most of the movement
 * runs only while the scene is in PLAY. When the scene is in DIE and the last element is active,
 * the background is marked complete in PlayerPrefs once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;
using DarkTonic.MasterAudio;

public class bgAustraliaScript : MonoBehaviour {

	backgroundManagerScriptNoLock backgroundmanager;
	sceneManagerScript scenemanager;
	GameObject rParticleEmitter;

	Color tempColor;
	Vector3 tempPosition;

	/// <summary>
	/// One flag per bobbing element, so that element's tweenBobNew call starts only once. The
	/// numbering does not follow the array: bobbing12 to 14 guard elements 18 to 20.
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
	bool bobbing10;
	bool bobbing11;
	bool bobbing12;
	bool bobbing13;
	bool bobbing14;

	/// <summary>
	/// Element objects, their saved positions and their fade flags share one index, the number in
	/// the prefab name. The fixed indices used below reach 48 and the last slot, so _SIZEBG2 must
	/// be at least 49.
	/// </summary>
	GameObject[] currBGArray = new GameObject[CONSTANTS._SIZEBG2];
	Vector3[]  currBGPositions = new Vector3[CONSTANTS._SIZEBG2];
	bool[] isBGFade = new bool[CONSTANTS._SIZEBG2];

	string pathbg = CONSTANTS._BGPATH;
	
	// Use this for initialization
	void Start () {
		// Both objects are looked up by name and must exist in the scene. Loading has to come
		// after this, because the manager supplies the current background number.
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


	void FixedUpdate()
	{
		// Elements 2 to 10 spin, even indices forward and odd ones backward; for example, 4 turns
		// forward and 5 turns backward.
		for (int i = 2 ; i <= 10; i++) {
			if(currBGArray[i].activeSelf)
			{
				if(i%2 == 0) {
					backgroundmanager.rotateElement(currBGArray[i],Vector3.forward);
				}
				else {
					backgroundmanager.rotateElement(currBGArray[i],-Vector3.forward);
				}
				// For elements 7 to 10 the alpha gets a ceiling of 0.8, 0.7, 0.5 and 0.3. Once the
				// image reaches its ceiling, the fade flag is cleared and the fade loop below
				// stops raising it. This local hides the field of the same name and only its alpha
				// is used.
				Color tempColor = currBGArray[i].GetComponent<Image>().color;
				if(i == 10) {
					tempColor.a = 0.3f;
					if(currBGArray[i].GetComponent<Image>().color.a >= tempColor.a)
					{
						isBGFade[i] = false;
					}
				}
				else if(i == 9){
					tempColor.a = 0.5f;
					if(currBGArray[i].GetComponent<Image>().color.a >= tempColor.a)
					{
						isBGFade[i] = false;
					}
				}
				else if(i == 8) {
					tempColor.a = 0.7f;
					if(currBGArray[i].GetComponent<Image>().color.a >= tempColor.a)
					{
						isBGFade[i] = false;
					}	
				}
				else if(i == 7) {
					tempColor.a = 0.8f;
					if(currBGArray[i].GetComponent<Image>().color.a >= tempColor.a)
					{
						isBGFade[i] = false;
					}	
				}
			}
		}

		// Each bob starts on the first step its element is active. Its flag is never reset, so the
		// bob is not restarted if the element is hidden and shown again.
		if(currBGArray[11].activeSelf && !bobbing1)
		{
			backgroundmanager.tweenBobNew(currBGArray[11],0.2f,1.5f,0.0f);
			bobbing1 = true;
		}
		if(currBGArray[12].activeSelf && !bobbing2)
		{
			backgroundmanager.tweenBobNew(currBGArray[12],0.5f,1.55f,0.0f);
			bobbing2 = true;
		}
		if(currBGArray[13].activeSelf && !bobbing3)
		{
			backgroundmanager.tweenBobNew(currBGArray[13],0.3f, 2f,0.0f);
			bobbing3 = true;
		}
		if(currBGArray[14].activeSelf && !bobbing4)
		{
			backgroundmanager.tweenBobNew(currBGArray[14],0.4f,2f,0.0f);
			bobbing4 = true;
		}
		if(currBGArray[15].activeSelf && !bobbing5)
		{
			backgroundmanager.tweenBobNew(currBGArray[15],0.3f,1.8f,0.0f);
			bobbing5 = true;
		}
		if(currBGArray[16].activeSelf && !bobbing6)
		{
			backgroundmanager.tweenBobNew(currBGArray[16],0.3f,1.8f,0.0f);
			bobbing6 = true;
		}
		if(currBGArray[17].activeSelf && !bobbing7)
		{
			backgroundmanager.tweenBobNew(currBGArray[17],0.3f,1.8f,0.0f);
			bobbing7 = true;
		}

		if(currBGArray[18].activeSelf && !bobbing12)
		{
			backgroundmanager.tweenBobNew(currBGArray[18],0.2f,1.8f,0.0f);
			bobbing12 = true;
		}
		if(currBGArray[19].activeSelf && !bobbing13)
		{
			backgroundmanager.tweenBobNew(currBGArray[19],0.3f,2f,0.0f);
			bobbing13 = true;
		}
		if(currBGArray[20].activeSelf && !bobbing14)
		{
			backgroundmanager.tweenBobNew(currBGArray[20],0.3f, 2.2f,0.0f);
			bobbing14 = true;
		}

		if(currBGArray[23].activeSelf && !bobbing8)
		{
			backgroundmanager.tweenBobNew(currBGArray[23],0.4f,2f,0.0f);
			bobbing8 = true;
		}
		if(currBGArray[24].activeSelf && !bobbing9)
		{
			backgroundmanager.tweenBobNew(currBGArray[24],0.3f,1.8f,0.0f);
			bobbing9 = true;
		}
		if(currBGArray[25].activeSelf && !bobbing10)
		{
			backgroundmanager.tweenBobNew(currBGArray[25],0.3f,1.8f,0.0f);
			bobbing10 = true;
		}
		if(currBGArray[26].activeSelf && !bobbing11)
		{
			backgroundmanager.tweenBobNew(currBGArray[26],0.3f,1.8f,0.0f);
			bobbing11 = true;
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {

			// Element 1 is held at full opacity and scaled up while it is active. While it is
			// inactive, its scale is kept at zero.
			if(currBGArray[1].activeSelf) {
				if(currBGArray[1].GetComponent<Image>().color.a < 1f)
				{
					backgroundmanager.setLockedOpacityElement(currBGArray[1]);
				}
				backgroundmanager.scaleUpElement(currBGArray[1],5f);
			}
			else {
				currBGArray[1].transform.localScale = Vector3.zero;
			}

			// Set perma
			for(int i = 18 ; i < 49; i++) {
				if((i > 22 && i < 27) || (i >=36 && i <=42)  || (i==44) || (i == 46) || (i == 48))
					continue;
				if(currBGArray[i].activeSelf) {
					backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
				}
				else {
					tempPosition = currBGArray[i].transform.position;
					tempPosition.y = -13f;
					currBGArray[i].transform.position = tempPosition;
				}
			}
			
			// Each active fade element goes through fadeInElement on every step until its alpha
			// reaches 1. For elements 7 to 10 this also ends once the ceiling check above clears
			// their flag.
			for(int i = 0 ; i < currBGArray.Length; i++) {
				if(isBGFade[i] && currBGArray[i].activeSelf) {
					if(currBGArray[i].GetComponent<Image>().color.a < 1f) {
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}

			// The emitter is switched on here but never switched off in this class.
			if(currBGArray[CONSTANTS._SIZEBG2-1].activeSelf) {
				rParticleEmitter.gameObject.SetActive(true);
			} 

		}
		
		// This runs when the scene is in DIE with the last element shown. The CompletedBg key for
		// the current background makes the unlock and both writes happen only once.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf) {			
			if(PlayerPrefs.GetInt("CompletedBg" + backgroundmanager.getCurrentBG()) == 0)
			{
				// all stars has been collected
				backgroundmanager.unlockBackground(5);
				PlayerPrefs.SetInt("isCurrentBGComplete",1);
				PlayerPrefs.SetInt("CompletedBg" + backgroundmanager.getCurrentBG(),1);
			}
		}
	}

	void showAdsRequest(){
		// GetInt returns 0 for a missing key, so the request also goes through when DISABLEADS has
		// never been set.
		if(PlayerPrefs.GetInt("DISABLEADS") == 0)
		{
			backgroundmanager.showRemoveAdRequest();
		}
	}

	/// <summary>
	/// Each prefab is loaded from pathbg + currbg + "/bg" + currbg + "_" + i. For background 3,
	/// element 5 is the prefab bg3_5 in folder 3 under pathbg.
	/// </summary>
	void loadAllBackgroundElements(int currbg){
		for(int i = 0; i < CONSTANTS._SIZEBG2; i++)
		{
			GameObject newBGElem = (GameObject)Instantiate(Resources.Load(pathbg + currbg + "/bg" + currbg + "_" + i), Vector3.zero, Quaternion.identity);
			newBGElem.name = "bg" + currbg + "_" + i;
			// With worldPositionStays false, the prefab keeps its local layout under this object.
			// Z is then flattened to 0, and the resulting world position is saved as the element's
			// target for translateElement.
			newBGElem.transform.SetParent(this.transform,false);
			Vector3 tempV3 = newBGElem.transform.position;
			tempV3.z = 0.0f;
			newBGElem.transform.position = tempV3;
			// Every element starts fully transparent and inactive; the manager calls in Start are
			// what reveal the unlocked ones.
			tempColor = newBGElem.GetComponent<Image>().color;
			tempColor.a = 0f;
			newBGElem.GetComponent<Image>().color = tempColor;
			currBGPositions[i] = newBGElem.transform.position;
			// The fade set is every index below 18, plus 23 to 26, 36 to 42, 44, 46 and 48. The
			// slide loop in FixedUpdate skips exactly these.
			if((i < 18) || ( i > 22 && i < 27) || (i >=36 && i <=42)  || (i==44) || (i == 46) || (i == 48))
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
		// The emitter is not parented to this object, so OnDestroy destroys it explicitly.
		rParticleEmitter = (GameObject)Instantiate(Resources.Load("Particles/AustraliaParticle"));
		rParticleEmitter.gameObject.SetActive(false);
		// Publishes this background's element count through a shared static field.
		CONSTANTS._CURRENTBGSIZE = CONSTANTS._SIZEBG2;
	}

	void OnDestroy() {
		Destroy(rParticleEmitter);
	}
}
