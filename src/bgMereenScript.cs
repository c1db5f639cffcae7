/*
 * Builds and drives one layered background. Every element is loaded from Resources, hidden and
 * made fully transparent, and the elements already earned are restored at start. In PLAY each
 * physics step fades in the fade set and slides or shakes the other active elements toward their
 * recorded home positions, parking inactive ones off screen. In DIE, with the last element shown,
 * progress is saved once through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class bgMereenScript : MonoBehaviour {
	private backgroundManagerScriptNoLock backgroundmanager;
	private sceneManagerScript scenemanager;

	//background element array
	private GameObject[] currBGArray=new GameObject[CONSTANTS._SIZEBG6];
	/// <summary>
	/// Home position of each element, taken right after loading; translateElement moves active
	/// elements back toward it.
	/// </summary>
	private Vector3[] currBGPositions=new Vector3[CONSTANTS._SIZEBG6];
	private Color tempColor;
	private Vector3 tempPosition;
	/// <summary>
	/// True for 0-6, 61, 65, 66 and 76-81; decides whether an element fades in or slides in and
	/// gets parked while inactive.
	/// </summary>
	private bool[] isBGFade=new bool[CONSTANTS._SIZEBG6];
	/// <summary>
	/// Each flag lets its tween start only once, on the first step its element is active, so tweens
	/// are not stacked every FixedUpdate.
	/// </summary>
	private bool bobbing1,bobbing2,bobbing3,bobbing4;
	private string pathbg=CONSTANTS._BGPATH;
	// Use this for initialization
	void Start () {
		//detect the background manager
		backgroundmanager=GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		//load the scene manager
		scenemanager=GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		loadAllBackgroundElements(backgroundmanager.getCurrentBG());

		// Elements below the unlocked count go straight to full opacity, scale and visibility, so
		// earlier progress shows without animation.
		for(int i=0;i<backgroundmanager.getCurrentLevelsUnlockedForBG();i++){
			backgroundmanager.setLockedOpacityElement(currBGArray[i]);
			backgroundmanager.setLockedScaleElement(currBGArray[i]);
			backgroundmanager.setElementsVisible(currBGArray[i]);
		}
	}

	/// <summary>
	/// Prefab paths are pathbg + currbg + /bg + currbg + _ + i, so currbg 6 and i 12 give 6/bg6_12
	/// after pathbg.
	/// </summary>
	void loadAllBackgroundElements(int currbg){
		for(int i=0;i<CONSTANTS._SIZEBG6;i++){
			//load background
			GameObject bgInstantiate=(GameObject)Instantiate(Resources.Load(pathbg+currbg+"/bg"+currbg+"_"+i),Vector3.zero,Quaternion.identity);
			bgInstantiate.name="bg"+currbg+"_"+i;
			bgInstantiate.transform.SetParent(transform,false);
			Vector3 tempPos=bgInstantiate.transform.position;
			tempPos.z=0;
			bgInstantiate.transform.position=tempPos;
			tempColor=bgInstantiate.GetComponent<Image>().color;
			tempColor.a=0f;
			bgInstantiate.GetComponent<Image>().color=tempColor;
			currBGPositions[i]=bgInstantiate.transform.position;
			if(i<7 || i==61 || i==65 || i==66 || (i>75 && i<82)){
				isBGFade[i]=true;
			}else{
				isBGFade[i]=false;
			}
			bgInstantiate.SetActive(false);
			currBGArray[i]=bgInstantiate;
		}
		CONSTANTS._CURRENTBGSIZE=CONSTANTS._SIZEBG6;
	}

	void FixedUpdate(){
		if(currBGArray[65].activeSelf && !bobbing1) {
			backgroundmanager.tweenBobNew(currBGArray[65],0.2f,1.5f,0f);
			bobbing1=true;
		}

		if(currBGArray[66].activeSelf && !bobbing2) {
			backgroundmanager.tweenBobNew(currBGArray[66],0.4f,1.8f,0.1f);
			bobbing2=true;
		}

		if(currBGArray[76].activeSelf && !bobbing3) {
			backgroundmanager.tweenBobNew(currBGArray[76],0.3f,2f,0f);
			bobbing3=true;
		}

		if(currBGArray[77].activeSelf && !bobbing4) {
			backgroundmanager.tweenBobNew(currBGArray[77],0.4f,2f,0f);
			bobbing4=true;
		}

		//stating element checking if their is still some pre placed element is disable or not
		//if already placed item dsisable no need bobbing those element
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)){
			//fade in element if color of element not equal to its max color
			for(int i=0;i<currBGArray.Length;i++){
				if((isBGFade[i]) && (currBGArray[i].activeSelf)){
					if(currBGArray[i].GetComponent<Image>().color.a<1f){
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}
			for(int i=7;i<CONSTANTS._SIZEBG6;i++){
				if(currBGArray[i].activeSelf){
					if(!isBGFade[i]){
						backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					}
					// 62-64 slide with a shake, and every other active element from 7 up slides
					// straight home, including the fade-set ones.
					if(i>=62 && i<=64){
						backgroundmanager.translateElementWithShake(currBGArray[i],currBGPositions[i],0.025f,0.1f,0f);
					}else{
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}
				}else{
					// Inactive slide elements are parked below the view, 67-75 at x 10, y -10 and
					// the rest at y -13; the write happens only when the element is not already
					// there.
					if(i>=67 && i<=75){
						if(!isBGFade[i]){
							if(currBGArray[i].transform.position.x!=10f){
								tempPosition=currBGArray[i].transform.position;
								tempPosition.x=10f;
								tempPosition.y=-10f;
								currBGArray[i].transform.position=tempPosition;
							}
						}
					}else{
						if(!isBGFade[i]){
							if(currBGArray[i].transform.position.y!=-13f){
								tempPosition=currBGArray[i].transform.position;
								tempPosition.y=-13f;
								currBGArray[i].transform.position=tempPosition;
							}
						}
					}
				}
			}
		}

		//ending element checking if last element i.e win element is enabled then enable and save player progress
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf && PlayerPrefs.GetInt("CompletedBg"+backgroundmanager.getCurrentBG())==0){
			//enable next background selection
			backgroundmanager.unlockBackground(7);

			//mark the current background as completed
			PlayerPrefs.SetInt("isCurrentBGComplete",1);
			// The CompletedBg key gates the whole block, so unlockBackground(7) and both flags run
			// once per background rather than on every step while DIE lasts.
			PlayerPrefs.SetInt("CompletedBg"+backgroundmanager.getCurrentBG(),1);
		}
	}

	void showAdsRequest(){
		// An unset DISABLEADS key reads as 0, so the request shows until that key is set non-zero.
		if(PlayerPrefs.GetInt("DISABLEADS")==0){
			backgroundmanager.showRemoveAdRequest();
		}
	}

}
