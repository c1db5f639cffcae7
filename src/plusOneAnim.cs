/*
 * Spawns floating score labels as GUIText objects. plusOne places one "+gain" label near a screen
 * edge, and bonusAnim repeatedly spawns small "+10" labels along a fixed looping path of viewport
 * points. Every label goes into newGUIElements, and each frame Update moves it up and lowers its
 * alpha, destroying it once it is fully transparent. The path pointers and spawn counter are
 * static, so all instances share them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class plusOneAnim : MonoBehaviour {

	sceneManagerScript scenemanager;
	blobScript blob;
	bonusDiamondAnim diamondAnim;
	
	/// <summary>
	/// Static path indices into the coordinate arrays, so the next bonus run continues from where
	/// the last one stopped.
	/// </summary>
	static int yptr;
	static int xptr=0;
	/// <summary>
	/// Labels spawned in the current bonus run; Update cancels the repeating spawn once this
	/// reaches 18, the array length, about 0.9 s at one spawn per 0.05 s.
	/// </summary>
	static int count;
	
	
	GameObject newGui;
	public GameObject guiTextPrefab;
	public Font numberFont;
	
	float xcord;
	float ycord;
	
	Vector2 temp;
	
	List<GameObject> newGUIElements;
	
	//fieldsf for "+10" anim
	float[] bonusAnimXArr = {0.07f,0.1f,0.15f,0.25f,0.4f,0.6f,0.75f,0.85f,0.9f,0.91f,0.9f,0.89f,0.8f,0.6f,0.4f,0.2f,0.1f,0.09f};
	/// <summary>
	/// Paired viewport coordinates (0–1), so index i of both arrays forms one point. Both arrays
	/// are stepped together and reset using the X array's length.
	/// </summary>
	float[] bonusAnimYArr = {0.5f,0.55f,0.6f,0.65f,0.7f,0.7f,0.65f,0.6f,0.55f,0.5f,0.45f,0.4f,0.35f,0.28f,0.28f,0.35f,0.4f,0.45f};
	
	

	void Start () {
		if(xptr == bonusAnimXArr.Length)
			xptr = 0;
		if(yptr == bonusAnimXArr.Length)
			yptr = 0;
		
		blob = GameObject.Find("BLOB").GetComponent<blobScript>();
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		diamondAnim = GameObject.Find("smallDiamond").GetComponent<bonusDiamondAnim>();
		newGUIElements = new List<GameObject>();
		temp = Vector2.zero;
		xcord = 0f;
		ycord = 0f;
	}

	void Update () {
		
		if(count >= bonusAnimXArr.Length){
			CancelInvoke();
			count=0;
		}
		
		for(int i=0;i<newGUIElements.Count;i++)
		{
			GameObject obj = newGUIElements[i];
			if(obj.GetComponent<GUIText>().material.color.a <= 0){
				newGUIElements.RemoveAt(i);
				Destroy(obj);
				
			}
		}
		
		foreach(GameObject obj in newGUIElements){

			if(obj != null){
				// moveUp and fade do their work before their first yield, so each call applies one
				// frame's step at once; starting them again every frame keeps the label moving.
				StartCoroutine(moveUp(obj));	
				StartCoroutine(fade(obj));
			}
			
		}
	}
	
	public void plusOne(Color32 colObj){
		
		newGui = (GameObject) Instantiate(guiTextPrefab,Vector3.zero,Quaternion.identity);
		newGui.name = "guiText";
		newGui.GetComponent<GUIText>().text = "+" + blob.getGAIN();
		newGui.GetComponent<GUIText>().color = colObj;
		newGui.GetComponent<GUIText>().fontSize = Screen.height/15;
		newGui.GetComponent<GUIText>().font = numberFont;
		
		
		//set the cordinates of the +1 text
		int index = Random.Range(0,3);
		// Integer Random.Range excludes its maximum, so index is 0, 1 or 2. These give the left
		// edge (x 0.07), the right edge (x 0.91), both with y 0.40–0.83, or an upper band with x
		// 0.07–0.90 and y 0.70–0.83.
		switch(index){
		case 0:
			ycord = Random.Range(40,84);
			ycord /= 100f;
			temp = newGui.GetComponent<GUIText>().transform.position;	
			temp = new Vector2(0.07f,ycord);
			newGui.GetComponent<GUIText>().transform.position = temp;
			break;
		case 1:
			ycord = Random.Range(40,84);
			ycord /= 100f;
			temp = newGui.GetComponent<GUIText>().transform.position;
			temp = new Vector2(0.91f,ycord);
			newGui.GetComponent<GUIText>().transform.position = temp;
			break;
		case 2:
			xcord = Random.Range(7,91);ycord = Random.Range(70,84);
			xcord /= 100f;ycord /= 100f;
			temp = newGui.GetComponent<GUIText>().transform.position;	
			temp = new Vector2(xcord,ycord);
			newGui.GetComponent<GUIText>().transform.position = temp;
			break;
			
		case 3:
			xcord = Random.Range(7,91);ycord = Random.Range(6,25);
			xcord /= 100f;ycord /= 100f;
			temp = newGui.GetComponent<GUIText>().transform.position;	
			temp = new Vector2(xcord,ycord);
			newGui.GetComponent<GUIText>().transform.position = temp;
			break;
		default:
			temp = newGui.GetComponent<GUIText>().transform.position;	
			temp = new Vector2(0.5f,0.06f);
			newGui.GetComponent<GUIText>().transform.position = temp;	
			break;
		}
		newGUIElements.Add(newGui);
	}
	
	
	public void bonusAnim(){
		InvokeRepeating("initBonusAnim",0.001f,0.05f);
	}
	
	void initBonusAnim(){
		
		newGui = (GameObject) Instantiate(guiTextPrefab);
		newGui.GetComponent<GUIText>().text = "+" + blob.getGAIN();
		int row = Random.Range(0,4);
		int col = Random.Range(0,4);
		newGui.GetComponent<GUIText>().color = scenemanager.allColorArray[row,col];
		newGui.GetComponent<GUIText>().fontSize = Screen.height/25;
		newGui.GetComponent<GUIText>().font = numberFont;
		newGui.GetComponent<GUIText>().text = "+10";
		newGui.GetComponent<GUIText>().transform.position = new Vector2(bonusAnimXArr[xptr],bonusAnimYArr[yptr]);
		xptr++;yptr++;count++;
		if(xptr == bonusAnimXArr.Length)
		{
			xptr=0;yptr=0;
		}
		
		// xptr equals 4 right after the fourth point of a lap is spawned, so the diamond animation
		// starts once per lap of the path.
		if(xptr == 4){
			//diamond needs to spin
			diamondAnim.startDiamondAnimation();
		}
		newGUIElements.Add(newGui);
		
	}
	
	IEnumerator moveUp(GameObject oldGUI){
	
		Vector2 temp = oldGUI.GetComponent<GUIText>().pixelOffset;
		temp.y += 75 * Time.deltaTime;
		oldGUI.GetComponent<GUIText>().pixelOffset = temp;
		
		yield return null;

	}
	
	IEnumerator fade(GameObject oldGUI){
		
		Color temp = oldGUI.GetComponent<GUIText>().material.color;
		temp.a -= (Time.deltaTime)*1f;
		oldGUI.GetComponent<GUIText>().material.color = temp;
		
		yield return null;
	}
}
