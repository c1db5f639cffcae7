/*
 * Builds and animates another layered background: each element is loaded hidden and transparent,
 * earned elements are restored at start, and a comet particle object is created alongside. Every
 * physics step spins star layers 3-9 and caps the alpha of stars 7-9. In PLAY, elements 41-52
 * slide to their home positions while 0-40 fade in, stars 7-9 only up to their caps. When the last
 * element is shown, progress is saved once in DIE and the comet switches on.
 */
using UnityEngine;
using UnityEngine.UI;
public class bgSpaceScript : MonoBehaviour {
	private backgroundManagerScriptNoLock backgroundmanager;
	private sceneManagerScript scenemanager;
	/// <summary>
	/// Created in loadAllBackgroundElements at the scene root rather than under this object, which
	/// is why OnDestroy destroys it explicitly.
	/// </summary>
	private GameObject rParticleEmitter;

	//background element array
	private GameObject[] currBGArray=new GameObject[CONSTANTS._SIZEBG5];
	private Vector3[] currBGPositions=new Vector3[CONSTANTS._SIZEBG5];
	private Color tempColor;
	private Vector3 tempPosition;
	private bool[] isBGFade=new bool[CONSTANTS._SIZEBG5];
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
		//stars animation
		for(int i=3;i<=9;i++){
			if(currBGArray[i].activeSelf){
				// Even indices turn one way and odd ones the other, so 4 spins forward and 5 spins
				// back.
				if(i%2==0){
					backgroundmanager.rotateElement(currBGArray[i],Vector3.forward);
				}else{
					backgroundmanager.rotateElement(currBGArray[i],-Vector3.forward);
				}
				Color starColor=currBGArray[i].GetComponent<Image>().color;
				// Caps alpha at 0.5, 0.7 and 0.8 for stars 9, 8 and 7; star 8 at 0.75 is pulled
				// back to 0.7 on each step.
				if(i==9 && starColor.a>=0.5f){
					starColor.a=0.5f;
					currBGArray[i].GetComponent<Image>().color=starColor;
				}else if(i==8 && starColor.a>=0.7f){
					starColor.a=0.7f;
					currBGArray[i].GetComponent<Image>().color=starColor;
				}else if(i==7 && starColor.a>=0.8f){
					starColor.a=0.8f;
					currBGArray[i].GetComponent<Image>().color=starColor;
				}
			}
		}

		//stating element checking if their is still some pre placed element is disable or not
		//if already placed item dsisable no need bobbing those element
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)){
			// Each visited element, 41-52, gets locked opacity and slides home while active, or is
			// parked at y -13 while inactive.
			for(int i=41;i<=52;i++){
				if((i>=10 && i<=15) || (i>=32 && i<=35) || (i>=41 && i<=52)){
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

			//fade in element if color of element not equal to its max color
			for(int i=0;i<currBGArray.Length;i++){
				if((isBGFade[i]) && (currBGArray[i].activeSelf)){
					// Stars 7-9 skip the plain fade and fall to the else branch, where each fades
					// only while below its cap; other elements already at full alpha also land
					// there but match none of the checks.
					if(currBGArray[i].GetComponent<Image>().color.a<1f && i!=7 && i!=8 && i!=9){
						backgroundmanager.fadeInElement(currBGArray[i]);
					}else{
						if(i==9){
							if(currBGArray[i].GetComponent<Image>().color.a<0.5f){
								backgroundmanager.fadeInElement(currBGArray[i]);
							}
						}
						if(i==8){
							if(currBGArray[i].GetComponent<Image>().color.a<0.7f){
								backgroundmanager.fadeInElement(currBGArray[i]);
							}
						}
						if(i==7){
							if(currBGArray[i].GetComponent<Image>().color.a<0.8f){
								backgroundmanager.fadeInElement(currBGArray[i]);
							}
						}
					}
				}
			}
		}

		//ending element checking if last element i.e win element is enabled then enable and save player progress
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.DIE) && currBGArray[currBGArray.Length-1].activeSelf && PlayerPrefs.GetInt("CompletedBg"+backgroundmanager.getCurrentBG())==0){
			//enable next background selection
			backgroundmanager.unlockBackground(5);

			//mark the current background as completed
			PlayerPrefs.SetInt("isCurrentBGComplete",1);
			PlayerPrefs.SetInt("CompletedBg"+backgroundmanager.getCurrentBG(),1);
		}

		// The comet turns on once the last element is active, in any game state; rParticleEmitter
		// exists by then because Start creates it before the first FixedUpdate.
		if(currBGArray[CONSTANTS._SIZEBG5-1].activeSelf){
			rParticleEmitter.gameObject.SetActive(true);
		}
	}

	void showAdsRequest(){
		if(PlayerPrefs.GetInt("DISABLEADS")==0){
			backgroundmanager.showRemoveAdRequest();
		}
	}

	/// <summary>
	/// Same loading as the other backgrounds but with no position argument; 0-40 form the fade set,
	/// and 41 up slide instead.
	/// </summary>
	void loadAllBackgroundElements(int currbg){
		for(int i=0;i<CONSTANTS._SIZEBG5;i++){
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
			if(i>=0 && i<=40){
				isBGFade[i]=true;
			}else{
				isBGFade[i]=false;
			}
			bgInstantiate.SetActive(false);
			currBGArray[i]=bgInstantiate;
		}
		rParticleEmitter=(GameObject)Instantiate(Resources.Load("Particles/CometParticle"));
		rParticleEmitter.gameObject.SetActive(false);
		CONSTANTS._CURRENTBGSIZE=CONSTANTS._SIZEBG5;
	}

	void OnDestroy(){
		Destroy(rParticleEmitter);
	}
}
