using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives one themed backdrop. Elements load hidden, fade or slide in as levels unlock, and bob
/// once placed.
/// </summary>
public class bgPatagoniaScript : MonoBehaviour {
	private backgroundManagerScriptNoLock backgroundmanager;
	private sceneManagerScript scenemanager;

	//background element array
	private GameObject[] currBGArray=new GameObject[CONSTANTS._SIZEBG4];
	private Vector3[] currBGPositions=new Vector3[CONSTANTS._SIZEBG4];
	private Color tempColor;
	private Vector3 tempPosition;
	private bool[] isBGFade=new bool[CONSTANTS._SIZEBG4];
	/// <summary>
	/// Five one-shot flags, one per bobbing element: 8, 9, 10, 11 and 61.
	/// </summary>
	private bool bobbing1,bobbing2,bobbing3,bobbing4,bobbing5;
	private string pathbg=CONSTANTS._BGPATH;
	// Use this for initialization
	void Start () {
		//detect the background manager
		backgroundmanager=GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		//load the scene manager
		scenemanager=GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		loadAllBackgroundElements(backgroundmanager.getCurrentBG());

		// Shows one element per unlocked level, from index 0 upward.
		for(int i=0;i<backgroundmanager.getCurrentLevelsUnlockedForBG();i++){
			backgroundmanager.setLockedOpacityElement(currBGArray[i]);
			backgroundmanager.setLockedScaleElement(currBGArray[i]);
			backgroundmanager.setElementsVisible(currBGArray[i]);

		}
	}

	void FixedUpdate(){
		// The flag prevents a fresh bob tween from being started on every physics tick.
		if(currBGArray[8].activeSelf && !bobbing1) {
			backgroundmanager.tweenBobNew(currBGArray[8],0.2f,1.5f,0f);
			bobbing1=true;
		}

		if(currBGArray[9].activeSelf && !bobbing2) {
			backgroundmanager.tweenBobNew(currBGArray[9],0.4f,1.8f,0.1f);
			bobbing2=true;
		}
		if(currBGArray[10].activeSelf && !bobbing3) {
			backgroundmanager.tweenBobNew(currBGArray[10],0.3f,2f,0f);
			bobbing3=true;
		}
		if(currBGArray[11].activeSelf && !bobbing4) {
			backgroundmanager.tweenBobNew(currBGArray[11],0.4f,2f,0f);
			bobbing4=true;
		}

		//**Key
		if(currBGArray[61].activeSelf && !bobbing5) {
			backgroundmanager.tweenBobNew(currBGArray[61],0.3f,1.8f,0f);
			bobbing5=true;
		}

		//stating element checking if their is still some pre placed element is disable or not
		//if already placed item dsisable no need bobbing those element
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)){
			// Only 12-56 slide. Everything outside that range fades.
			for(int i=12;i<=56;i++){
				if(currBGArray[i].activeSelf){
					backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					// These elements shake while sliding. The others slide plainly.
					if(i==12 || i==19 || i==20 || i==28 || i==32 || (i>=52 && i<=56)){
						backgroundmanager.translateElementWithShake(currBGArray[i],currBGPositions[i],0.025f,0.1f,0f);
					}else{
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}
				}else{
					// Inactive sliders are kept at y=-13, so each one rises from below when
					// activated.
					tempPosition=currBGArray[i].transform.position;
					tempPosition.y=-13f;
					currBGArray[i].transform.position=tempPosition;
				}
			}
			//fade in element if color of element not equal to its max color
			for(int i=0;i<currBGArray.Length;i++){
				if((isBGFade[i]) && (currBGArray[i].activeSelf)){
					if(currBGArray[i].GetComponent<Image>().color.a<1f){
						backgroundmanager.fadeInElement(currBGArray[i]);
					}
				}
			}
		}

		//ending element checking if last element i.e win element is enabled then enable and save player progress
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf && PlayerPrefs.GetInt("CompletedBg"+backgroundmanager.getCurrentBG())==0){
			//enable next background selection
			backgroundmanager.unlockBackground(2);

			//mark the current background as completed
			PlayerPrefs.SetInt("isCurrentBGComplete",1);
			// Runs once per backdrop, because CompletedBg is set to 1 here and the condition
			// requires 0.
			PlayerPrefs.SetInt("CompletedBg"+backgroundmanager.getCurrentBG(),1);
		}
	}

	void showAdsRequest(){
		if(PlayerPrefs.GetInt("DISABLEADS")==0){
			backgroundmanager.showRemoveAdRequest();
		}
	}

	/// <summary>
	/// Loads CONSTANTS._SIZEBG4 prefabs. Each is transparent and inactive, and its on-screen
	/// position is stored as the slide target.
	/// </summary>
	void loadAllBackgroundElements(int currbg){
		for(int i=0;i<CONSTANTS._SIZEBG4;i++){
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
			// Fading set: 0-11 and 57-61. This matches the sliding loop covering 12-56.
			if(i<12 || (i>56 && i<62)){
				isBGFade[i]=true;
			}else{
				isBGFade[i]=false;
			}
			bgInstantiate.SetActive(false);
			currBGArray[i]=bgInstantiate;
		}

		//current bg size
		CONSTANTS._CURRENTBGSIZE=CONSTANTS._SIZEBG4;
	}
}
