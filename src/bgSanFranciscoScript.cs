using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Drives one themed backdrop. It has spinning pieces, breathing figures, a scaling element,
/// sliding groups and a trail particle.
/// </summary>
public class bgSanFranciscoScript : MonoBehaviour {
	private backgroundManagerScriptNoLock backgroundmanager;
	private sceneManagerScript scenemanager;

	//background element array
	private GameObject[] currBGArray=new GameObject[CONSTANTS._SIZEBG1];
	private Vector3[] currBGPositions=new Vector3[CONSTANTS._SIZEBG1];
	private Color tempColor;
	private Vector3 tempPosition;
	private bool[] isBGFade=new bool[CONSTANTS._SIZEBG1];
	private bool bobbing1,bobbing2,bobbing3,bobbing4;
	private string pathbg=CONSTANTS._BGPATH;
	// Use this for initialization
	void Start () {

		//detect the background manager
		backgroundmanager=GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		//load the scene manager
		scenemanager=GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		loadAllBackgroundElements(backgroundmanager.getCurrentBG());

		for(int i=0;i<backgroundmanager.getCurrentLevelsUnlockedForBG();i++){
			backgroundmanager.setLockedOpacityElement(currBGArray[i]);
			backgroundmanager.setLockedScaleElement(currBGArray[i]);
			backgroundmanager.setElementsVisible(currBGArray[i]);
		}
	}

	void FixedUpdate(){
		// Elements 2-7 spin while active. Even indices spin one way and odd indices the other, so
		// neighbours counter-rotate.
		for(int i=2;i<=7;i++){
			if(currBGArray[i].activeSelf){
				if(i%2==0){
					backgroundmanager.rotateElement(currBGArray[i],Vector3.forward);
				}else{
					backgroundmanager.rotateElement(currBGArray[i],-Vector3.forward);
				}
			}
		}

		//white humanoid 1 breathing animation
		if(currBGArray[33].activeSelf && !bobbing1) {
			// Uses tweenBob, with each figure given its own amplitude and period. The flag keeps
			// it to a single start.
			backgroundmanager.tweenBob(currBGArray[33],0.2f,8f);
			bobbing1=true;
		}

		//**white humanoid 2 breathing animation
		if(currBGArray[34].activeSelf && !bobbing2) {
			backgroundmanager.tweenBob(currBGArray[34],0.3f,6f);
			bobbing2=true;
		}
		//**white humanoid 3 breathing animation
		if(currBGArray[35].activeSelf && !bobbing3) {
			backgroundmanager.tweenBob(currBGArray[35],0.2f,7f);
			bobbing3=true;
		}
		//**white humanoid 4 breathing animation
		if(currBGArray[36].activeSelf && !bobbing4) {
			backgroundmanager.tweenBob(currBGArray[36],0.4f,10f);
			bobbing4=true;
		}

		// Placement animations run only in PLAY state.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)){
			//**graveyard ghost scaleup animatoin and its disable when it exceed its limit
			if(currBGArray[1].activeSelf){
				if(currBGArray[1].GetComponent<Image>().color.a<1f){
					backgroundmanager.setLockedOpacityElement(currBGArray[1]);
				}
				backgroundmanager.scaleUpElement(currBGArray[1],5f);
			}else{
				currBGArray[1].transform.localScale=Vector3.zero;
			}

			//stating element checking if their is still some pre placed element is disable or not
			//if already placed item dsisable no need bobbing those element
			for(int i=8;i<=39;i++){
				// Only these indices slide. They are the same ones marked non-fading in
				// loadAllBackgroundElements, so both lists must change together.
				if(i==8 || i==9 || i==12 || i==14 || i==15 || i==18 || i==21 || i==24 || i==28 || i==29 || i==31 || i==37 || i==38 || i==39){
					if(currBGArray[i].activeSelf){
						backgroundmanager.setLockedOpacityElement(currBGArray[i]);
						backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					}else{
						tempPosition=currBGArray[i].transform.position;
						tempPosition.y=-13f;
						currBGArray[i].transform.position=tempPosition;
					}
				}
			}
			// 46-52 slide and scale in together. While hidden they wait at (-1.66,-9.6) with zero
			// scale.
			for(int i=46;i<=52;i++){
				if(currBGArray[i].activeSelf){
					backgroundmanager.setLockedOpacityElement(currBGArray[i]);
					backgroundmanager.translateElement(currBGArray[i],currBGPositions[i]);
					backgroundmanager.setLockedScaleElement(currBGArray[i]);
				}else{
					tempPosition=currBGArray[i].transform.position;
					tempPosition.x=-1.66f;
					tempPosition.y=-9.6f;
					currBGArray[i].transform.position=tempPosition;
					currBGArray[i].transform.localScale=Vector3.zero;
				}
			}
			//compare the background color greater than .9f to stat the particle animation
			if(currBGArray[43].GetComponent<Image>().color.a > 0.9f){
				//particle system trail animation for connections
				ParticleSystem trailParticle=GameObject.Find("trailAnimation").GetComponent<ParticleSystem>();
				if(!trailParticle.isPlaying){
					trailParticle.Play();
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
			backgroundmanager.unlockBackground(3);

			//mark the current background as completed
			PlayerPrefs.SetInt("isCurrentBGComplete",1);
			// Runs once per backdrop, guarded by CompletedBg being 0 in the condition.
			PlayerPrefs.SetInt("CompletedBg"+backgroundmanager.getCurrentBG(),1);
		}
	}

	void showAdsRequest(){
		if(PlayerPrefs.GetInt("DISABLEADS")==0){
			backgroundmanager.showRemoveAdRequest();
		}
	}

	void loadAllBackgroundElements(int currbg){
		for(int i=0;i<CONSTANTS._SIZEBG1;i++){
			//load background
			GameObject bgInstantiate=(GameObject)Instantiate(Resources.Load(pathbg+currbg+"/bg"+currbg+"_"+i));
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
			// Non-fading, sliding elements: 1, the listed 8-39 indices and 46-52. All others fade.
			if(i==1 || i==8 || i==9 || i==12 || i==14 || i==15 || i==18 || i==21 || i==24 || i==28 || i==29 || i==31 || i==37 || i==38 || i==39 || i==46 || i==47 || i==48 || i==49 || i==50 || i==51 || i==52){
				isBGFade[i]=false;
			}else{
				isBGFade[i]=true;
			}
			bgInstantiate.SetActive(false);
			currBGArray[i]=bgInstantiate;
		}
		//current bg size
		CONSTANTS._CURRENTBGSIZE=CONSTANTS._SIZEBG1;
	}
}
