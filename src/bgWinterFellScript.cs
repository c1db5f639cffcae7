using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives one themed backdrop. Elements load hidden, then fade, slide or shake into place, and four
/// of them bob.
/// </summary>
public class bgWinterFellScript : MonoBehaviour {
	private backgroundManagerScriptNoLock backgroundmanager;
	private sceneManagerScript scenemanager;

	//background element array
	private GameObject[] currBGArray=new GameObject[CONSTANTS._SIZEBG10];
	private Vector3[] currBGPositions=new Vector3[CONSTANTS._SIZEBG10];
	private Color tempColor;
	private Vector3 tempPosition;
	private bool[] isBGFade=new bool[CONSTANTS._SIZEBG10];
	private bool bobbing1,bobbing2,bobbing3,bobbing4;
	private string pathbg=CONSTANTS._BGPATH;
	// Use this for initialization
	void Start () {
		//detect the background manager
		backgroundmanager=GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		//load the scene manager
		scenemanager=GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		// Elements must be loaded before the unlock loop indexes them.
		loadAllBackgroundElements(backgroundmanager.getCurrentBG());

		for(int i=0;i<backgroundmanager.getCurrentLevelsUnlockedForBG();i++){
			backgroundmanager.setLockedOpacityElement(currBGArray[i]);
			backgroundmanager.setLockedScaleElement(currBGArray[i]);
			backgroundmanager.setElementsVisible(currBGArray[i]);

		}
	}

	void loadAllBackgroundElements(int currbg){
		for(int i=0;i<CONSTANTS._SIZEBG10;i++){
			//load background
			GameObject bgInstantiate=(GameObject)Instantiate(Resources.Load(pathbg+currbg+"/bg"+currbg+"_"+i),Vector3.zero,Quaternion.identity);
			bgInstantiate.name="bg"+currbg+"_"+i;
			bgInstantiate.transform.SetParent(transform,false);
			Vector3 tempPos=bgInstantiate.transform.position;
			tempPos.z=0;
			bgInstantiate.transform.position=tempPos;
			//set the bg alpha=0;
			tempColor=bgInstantiate.GetComponent<Image>().color;
			tempColor.a=0f;
			bgInstantiate.GetComponent<Image>().color=tempColor;

			currBGPositions[i]=bgInstantiate.transform.position;
			// Fading set: 0, 42, 43, 49-53 and 56. All other elements slide.
			if(i==0 || i==42 || i==43 || (i>=49 && i<=53) || i==56){
				isBGFade[i]=true;
			}else{
				isBGFade[i]=false;
			}
			bgInstantiate.SetActive(false);
			currBGArray[i]=bgInstantiate;
		}

		//current bg size
		CONSTANTS._CURRENTBGSIZE=CONSTANTS._SIZEBG10;
	}

	void FixedUpdate(){
		// Elements 50-53 each start a bob tween once, guarded by their own flag.
		if(currBGArray[50].activeSelf && !bobbing1) {
			backgroundmanager.tweenBobNew(currBGArray[50],0.2f,1.5f,0f);
			bobbing1=true;
		}

		if(currBGArray[51].activeSelf && !bobbing2) {
			backgroundmanager.tweenBobNew(currBGArray[51],0.4f,1.8f,0.1f);
			bobbing2=true;
		}
		if(currBGArray[52].activeSelf && !bobbing3) {
			backgroundmanager.tweenBobNew(currBGArray[52],0.3f,2f,0f);
			bobbing3=true;
		}
		if(currBGArray[53].activeSelf && !bobbing4) {
			backgroundmanager.tweenBobNew(currBGArray[53],0.4f,2f,0f);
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
			// Starts at 1 because element 0 only fades.
			for(int i=1;i<CONSTANTS._SIZEBG10;i++){
				if(currBGArray[i].activeSelf){
					if(!isBGFade[i]){
						backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					}
					// 1-3, 13, 14 and 44-48 shake while sliding into place.
					if((i>=1 && i<=3) || i==13 || i==14 || (i>=44 && i<=48)){
						backgroundmanager.translateElementWithShake(currBGArray[i],currBGPositions[i],0.025f,0.1f,0f);
					}else{
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}
				}else{
					// Hidden sliders wait at y=-13. The check skips rewriting the position once
					// they are parked.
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
		//ending element checking if last element i.e win element is enabled then enable and save player progress
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf && PlayerPrefs.GetInt("CompletedBg"+backgroundmanager.getCurrentBG())==0){
			//enable next background selection
			backgroundmanager.unlockBackground(6);

			//mark the current background as completed
			PlayerPrefs.SetInt("isCurrentBGComplete",1);
			// Runs once per backdrop, because CompletedBg must still be 0 in the condition.
			PlayerPrefs.SetInt("CompletedBg"+backgroundmanager.getCurrentBG(),1);
		}
	}

	void showAdsRequest(){
		if(PlayerPrefs.GetInt("DISABLEADS")==0){
			backgroundmanager.showRemoveAdRequest();
		}
	}
}
