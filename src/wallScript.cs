/*
 * Creates four walls around the origin and turns them according to the scene manager's state,
 * checked each frame. In the opening and game-over states the walls turn slowly about this
 * object's position. While blob reports a correct answer in SWIPED or PLAY, every wall turns about
 * the origin into another wall's pose. In INITIALIZE the walls rotate back and are snapped to
 * their starting slots. Each turn is a coroutine per wall: rotateing stops a wall from running two
 * at once, and counterTime counts finished coroutines so Update knows a batch of four is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class wallScript : MonoBehaviour 
{

	private sceneManagerScript scenemanager;
	private blobScript blob;
	public GameObject wallPrefab;
	private GameObject wallobj;
	private GameObject tempPrefab;
	private GameObject nextPrefab; 
	/// <summary>
	/// Divides the circle in initWalls and setWallOriginalPostion into equal angle steps.
	/// </summary>
	private int numberOfWalls = 4;
	/// <summary>
	/// Index order matches wallName: 0 right, 1 top, 2 left, 3 bottom, as placed by initWalls.
	/// </summary>
	public GameObject[] wallArray = new GameObject[4];
	private string[] wallName = {"right", "top", "left", "bottom"};
	private int zRotation = 0;
	/// <summary>
	/// Slot positions saved by initWalls; INITIALIZE snaps each wall back to its own slot.
	/// </summary>
	private Vector3[] wallpositions = new Vector3[4];
	/// <summary>
	/// Finished coroutines in the current batch; reaching 4 means every wall is done.
	/// </summary>
	private int counterTime;
	/// <summary>
	/// Per-wall busy flags; each coroutine exits at once if its wall's flag is set.
	/// </summary>
	private bool[] rotateing = new bool[4];
	private float rotateDegrees;
	private float rotateTime;
	private bool rotating = false;
	private bool wallInitialized;
	/// <summary>
	/// Static, so shared by every wallScript; 0 to 3 chooses a turn of 90, 180, 270 or 360 degrees.
	/// </summary>
	private static int incrementStep;
	/// <summary>
	/// 0 turns about Vector3.forward, 1 about -Vector3.forward.
	/// </summary>
	private static int direction;
	private bool slowRotation;
	private bool scaleUp;
	private bool wallScaledUp;
	/// <summary>
	/// Latched once a step is chosen for a correct answer and cleared when that batch ends, so the
	/// step stays fixed while Update restarts the coroutines.
	/// </summary>
	private bool randomDirection;
	/// <summary>
	/// Wall 0's z angle at the start of INITIALIZE, used as the turn size for revertAllWalls.
	/// </summary>
	private float revertbackRotation;
	private bool resetWalls;
	private bool stoppedCoroutine;
	private bool revertedBack;
	private bool setRevertAngle;
	private Vector2[] tempScaleArray = new Vector2[4];

	/// <summary>
	/// Also called from resetWallParametersForSlowRotation to look up the scene objects again and
	/// clear the flags.
	/// </summary>
	void Start () 
	{
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		blob = GameObject.Find("BLOB").GetComponent<blobScript>();
		wallInitialized = false;
		slowRotation = false;
		scaleUp = false;
		wallScaledUp = false;
		stoppedCoroutine = false;
		setRevertAngle = false;
		revertedBack = false;

		for(int j=0; j<tempScaleArray.Length; j++) {
			tempScaleArray[j] = Vector2.zero;
		}
	}
	
	void Update () 
	{

		// The opening-scene rotation waits for initWalls, since wallArray is empty before it.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE) && isWallInitialized()) {
			slowRotateWalls();
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE)) {
			// Runs the reset once per game over; INITIALIZE clears resetWalls to re-arm it.
			if(resetWalls == false)
				resetWallParametersForSlowRotation();
			slowRotateWalls();
		}

		//Game for Reset from Game Over flows into default flows to start rotating Walls
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.INITIALIZE)) {

			resetWalls = false;

			// Stops the game-over slow turns once. Stopped coroutines never clear their rotateing
			// flags, which is why the next block clears them.
			if(stoppedCoroutine ==false) {
				StopAllCoroutines();
				stoppedCoroutine = true;	
			}

			if(setRevertAngle == false) {
				counterTime = 0;
				for(int j=0; j<rotateing.Length; j++) {
					rotateing[j] = false;
				}
				// Example: wall 0 at z 30 makes each wall turn 30 degrees back about the origin.
				revertbackRotation = wallArray[0].transform.eulerAngles.z;
				setRevertAngle = true;
			}

			if(revertedBack == false) {
				// Update restarts the reverts every frame; busy walls skip the call, and
				// counterTime reaching 4 moves to the snap below.
				if(counterTime < 4) {
					for(int i=0; i < wallArray.Length; i++) {			
						tempPrefab = wallArray[i];
						
						if(i == wallArray.Length-1) {
							nextPrefab = wallArray[0];
						} else { 
							nextPrefab = wallArray[i+1];
						}
						
						StartCoroutine(revertAllWalls(i, tempPrefab.transform, nextPrefab.transform, -Vector3.forward, revertbackRotation,3.5f));
					}	
				} else {
					counterTime = 0;
					for(int j=0; j<rotateing.Length; j++) {
						rotateing[j] = false;
					}
					// Wall k gets z angle k*90 and its saved slot, e.g. wall 1 (top) at 90
					// degrees.
					for(int k=0; k < wallArray.Length; k++) {
						wallArray[k].transform.rotation = Quaternion.Euler(0,0,(k*90));
						wallArray[k].transform.position= wallpositions[k];
						Vector3 _angle = wallArray[k].transform.eulerAngles;
						_angle.z= k * 90;
						wallArray[k].transform.eulerAngles = _angle;
					}		
					// Latched so the walls are snapped only once; only Start clears it.
					revertedBack = true;
				}
			}
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.SWIPED) || 
		   scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {

			// Nothing turns until blob reports a correct answer.
			if(blob.getCORRECT()) {
				if(randomDirection==false) {
					// The first four tutorial answers always use one 90-degree turn about
					// Vector3.forward.
					if(blob.getTutorialCount()<4) {
						incrementStep = 0;
						direction = 0;
					} else {
						// Int overloads: a step of 0 to 3 and a direction of 0 or 1.
						incrementStep = Random.Range(0,4);
						direction = Random.Range(0,2);
					}

					rotateTime=CONSTANTS._GAMEROTATETIME;
					randomDirection = true;
					stoppedCoroutine = false;
				}

				// For step k, wall i ends in the pose of wall (i+k+1) mod 4 when direction is 0,
				// or (i-k-1) mod 4 when it is 1, turning (k+1)*90 degrees. Example: step 1 sends
				// wall 0 to wall 2's pose by 180 degrees.
				switch(incrementStep) {
					
				//SWIPE RIGHT
				case 0 : 
					if(direction == 0) {
						rotateDegrees = 90.0f;
						if(counterTime < 4) {
							for(int i=0; i < wallArray.Length; i++) {			
								tempPrefab = wallArray[i];
								
								if(i == wallArray.Length-1) {
									nextPrefab = wallArray[0];
								} else { 
									nextPrefab = wallArray[i+1];
								}
								
								// All four start in the same loop, so each reads its neighbour's
								// pose before any wall moves.
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							// Batch over: clears the correct flags so it runs once per answer,
							// releases the step latch and resets the counters for the next batch.
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					} else {
						rotateDegrees = 90.0f;
						if(counterTime < 4) {
							for(int i=0; i < wallArray.Length; i++) {
								tempPrefab = wallArray[i];
								
								if(i == 0) {
									nextPrefab = wallArray[3];
								} else {
									nextPrefab = wallArray[i-1];
								}
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, -Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					}
					break;
					
				//SWIPE DOWN
				case 1 : 
					if(direction == 0) {
						rotateDegrees = 180.0f;
						if(counterTime < 4) {
							
							for(int i=0; i < wallArray.Length; i++) {			
								tempPrefab = wallArray[i];
								
								// Walls 2 and 3 wrap around to 0 and 1.
								if(i == 2) {
									nextPrefab = wallArray[0];
								} else if(i == 3) {
									nextPrefab = wallArray[1];
								} else { 
									nextPrefab = wallArray[i+2];
								}
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}		
						}
					} else {
						rotateDegrees = 180.0f;	
						if(counterTime < 4) {		
							for(int i=0; i < wallArray.Length; i++) {			
								tempPrefab = wallArray[i];
								
								if(i == 2) {
									nextPrefab = wallArray[0];
								} else if(i == 3) {
									nextPrefab = wallArray[1];
								} else { 
									nextPrefab = wallArray[i+2];
								}
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, -Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}		
						}
					}
					break;
				
				//SWIPE LEFT
				case 2 :
					if(direction == 0) {
						rotateDegrees = 270.0f;
						if(counterTime < 4) {
							
							for(int i=0; i < wallArray.Length; i++) {		
								tempPrefab = wallArray[i];
								
								// A step of three forward is a step of one backward: wall i takes
								// the pose of wall i-1.
								if(i == 1) {
									nextPrefab = wallArray[0];
								} else if (i == 2) {
									nextPrefab = wallArray[1];
								} else if (i == 3) {
									nextPrefab = wallArray[2];
								} else { 
									nextPrefab = wallArray[i+3];
								}
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					} else {
						rotateDegrees = 270.0f;
						if(counterTime < 4) {
							for(int i=0; i < wallArray.Length; i++) {	
								tempPrefab = wallArray[i];
								
								if(i == 0) {
									nextPrefab = wallArray[1];
								} else if (i == 1) {
									nextPrefab = wallArray[2];
								} else if (i == 2) {
									nextPrefab = wallArray[3];
								} else if (i == 3) {
									nextPrefab = wallArray[0];
								} else { 
									nextPrefab = wallArray[i+3];
								}
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, -Vector3.forward, rotateDegrees, rotateTime));
							}	
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					}
					break;
				
				//SWIPE UP
				case 3 : 
					if(direction == 0) {
						rotateDegrees = 360.0f;
						if(counterTime < 4) {
							for(int i=0; i < wallArray.Length; i++) {			
								tempPrefab = wallArray[i];
								// A full turn ends in the wall's own pose.
								nextPrefab = wallArray[i];
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					} else {
						rotateDegrees = 360.0f;
						if(counterTime < 4) {
							for(int i=0; i < wallArray.Length; i++) {			
								tempPrefab = wallArray[i];
								nextPrefab = wallArray[i];
								
								StartCoroutine(rotateAllWalls(i, tempPrefab.transform, nextPrefab.transform, -Vector3.forward, rotateDegrees, rotateTime));
							}
						} else {
							blob.setCORRECT(false);
							scenemanager.setIsCorrectWallSet(false);
							randomDirection = false;
							counterTime = 0;
							for(int j=0; j<rotateing.Length; j++) {
								rotateing[j] = false;
							}
						}
					}
					break;
				default : 
					break;
				}
			}
		}

	}
	
	
	//Function to get wall color from the name
	public Color getWallColorFromName(string name)
	{
		// Matches the GameObject names set by initWalls: "right", "top", "left" and "bottom".
		for(int i=0; i<wallArray.Length;i++) {
			if(name.Equals(wallArray[i].gameObject.name)) {
				return wallArray[i].gameObject.GetComponent<Renderer>().material.color;
			}
		}
		return wallArray[6].GetComponent<Renderer>().material.color;
	}
	
	//Function to refresh wall colors - manage State to Play
	public void refreshWallColors()
	{
		// Wall i takes color i of the scene manager's current palette.
		for(int i=0; i< wallArray.Length;i++) {
			wallobj = wallArray[i];
			wallobj.GetComponent<Renderer>().material.color = scenemanager.currentArrayOfColor[i];
		}
		// Unlike resetWallColor, this also moves the game into PLAY.
		scenemanager.changeStateToPLAY();
	}
	
	//Function to reset wall colors
	public void resetWallColor()
	{
		for(int i=0; i< wallArray.Length;i++) {
			wallobj = wallArray[i];
			wallobj.GetComponent<Renderer>().material.color = scenemanager.currentArrayOfColor[i];
		}
	}
	
	/// <summary>
	/// Must run before any rotation state, since it fills wallArray and wallpositions.
	/// </summary>
	public void initWalls() 
	{
		for(int i=0; i<numberOfWalls; i++) {
			// Example: i = 0 to 3 gives theta 0, π/2, π and 3π/2. Rounding turns cos and sin into
			// (1,0), (0,1), (-1,0) and (0,-1), which removes float residue, and the result is
			// scaled by the radius.
			float theta = (i*Mathf.PI*2.0f) / numberOfWalls;
			Vector2 pos = new Vector2(Mathf.RoundToInt(Mathf.Cos(theta)), Mathf.RoundToInt(Mathf.Sin(theta))) * CONSTANTS._RADIUS; 
			wallpositions[i] = pos;
			// Each wall gets z 0, 90, 180 or 270 from zRotation, so it faces the centre the same
			// way from every slot.
			wallobj = (GameObject) Instantiate(wallPrefab,pos,Quaternion.Euler(0,0,zRotation));
			zRotation = zRotation + 90;
			wallobj.name = wallName[i];
			wallobj.GetComponent<Renderer>().material.color = scenemanager.currentArrayOfColor[i];
			wallobj.GetComponent<Renderer>().material.shader = CONSTANTS._SHADER;
			wallArray.SetValue(wallobj, i);
		}
			
		// Resets the counters and flags for the rotation batches that follow.
		this.counterTime = 0;
		for(int i=0; i<rotateing.Length; i++) {
			rotateing[i] = false;
		}
		this.rotateDegrees = 0.0f;
		this.rotateTime = 0.0f;
		// zRotation goes back to 0 so setWallOriginalRotation can reuse it.
		this.zRotation = 0;
		this.rotating = false;
		this.wallInitialized = true;
	}

	/// <summary>
	/// Scales all three axes of every wall to zero.
	/// </summary>
	private void shrinkWalls()
	{
		for(int i=0; i < wallArray.Length; i++) {
			Vector3 newScale = new Vector3(wallArray[i].transform.localScale.x, wallArray[i].transform.localScale.y, 0.0f);
			newScale.x = 0.0f;
			newScale.y = 0.0f;
			wallArray[i].transform.localScale = newScale;
		}
	}

	/// <summary>
	/// Assigns z from zRotation and adds 90 per wall; from 0 this gives 0, 90, 180 and 270.
	/// </summary>
	private void setWallOriginalRotation()
	{
		for(int i=0; i < wallArray.Length; i++) {
			Vector3 rotationAngle;
			rotationAngle = new Vector3();
			rotationAngle.z = wallArray[i].transform.localEulerAngles.z;
			rotationAngle.z = zRotation;
			wallArray[i].transform.localEulerAngles = rotationAngle;
			zRotation = zRotation + 90;
		}
	}

	private void setWallOriginalPostion()
	{
		// Same slot math as initWalls.
		for(int i=0; i < wallArray.Length; i++) {
			float theta = (i*Mathf.PI*2.0f) / numberOfWalls;
			Vector2 pos = new Vector2(Mathf.RoundToInt(Mathf.Cos(theta)), Mathf.RoundToInt(Mathf.Sin(theta))) * CONSTANTS._RADIUS; 
			wallArray[i].transform.position = pos;
		}
	}
	
	/// <summary>
	/// Prepares the game-over slow turning and re-arms the INITIALIZE reset.
	/// </summary>
	private void resetWallParametersForSlowRotation()
	{
		this.counterTime = 0;
		for(int i=0; i<rotateing.Length; i++) {
			rotateing[i] = false;
		}
		this.rotateDegrees = CONSTANTS._SLOWROTATEDEGREES;
		this.rotateTime = CONSTANTS._SLOWROTATETIME;
		this.rotating = false;
		// The coroutines advance by Time.deltaTime, which stays zero while timeScale is 0.
		Time.timeScale = 1.0f;
		scaleUp = false;
		wallScaledUp = false;
		// Clears setRevertAngle, revertedBack and stoppedCoroutine, so the next INITIALIZE reverts
		// and snaps again.
		Start(); //Reset the values
		resetWalls = true;
	}
	
	/// <summary>
	/// Called every frame; it starts a new round of slow turns once a round ends, which keeps the
	/// motion going.
	/// </summary>
	private void slowRotateWalls()
	{
		// Turns pivot on this object's position, not the origin.
		if(counterTime < 4) {
			for(int i=0; i < wallArray.Length; i++){
				tempPrefab = wallArray[i];                                                                                       
				StartCoroutine(RotateWallsSlowContinuous(i, tempPrefab.transform, this.gameObject.transform, Vector3.forward, CONSTANTS._SLOWROTATEDEGREES, CONSTANTS._SLOWROTATETIME));
			}
		} else {
			// All four finished; clearing the counter lets the next call start a new round.
			counterTime = 0;
			for(int j=0; j<rotateing.Length; j++) {
				rotateing[j] = false;
			}
		}
	}
	
	/// <summary>
	/// Turns one wall about the origin by degrees, then snaps it to otherTransform's pose.
	/// </summary>
	public IEnumerator rotateAllWalls(int wallIndex, Transform thisTransform, Transform otherTransform,Vector3 rotateAxis, float degrees, float totalTime)
	{
		// Update calls this every frame, so a wall already turning ignores the repeated starts.
		if(rotateing[wallIndex]== true) {
			yield break;
		}
		
		rotating = true;
		rotateing[wallIndex] = true;
		Quaternion startRotation = thisTransform.rotation;
		Vector3 startPosition = thisTransform.position;
		// Read before the first yield, so the neighbour's pose is captured before it starts
		// moving.
		Quaternion endRotation = otherTransform.rotation;
		Vector3 endPosition = otherTransform.position;
		
		thisTransform.rotation = startRotation;
		thisTransform.position = startPosition;
		// Degrees per second. Example: 90 degrees over 0.5 seconds gives 180 per second, then
		// multiplied by _ROTATESPEED.
		float rate = degrees/totalTime;
		
		double i = 0.0f;
		// The angle turned so far is kept in i and stops once it reaches degrees.
		while(i < degrees) {
			yield return null;
			thisTransform.RotateAround(Vector2.zero, rotateAxis, Time.deltaTime*rate*CONSTANTS._ROTATESPEED);
			i += Time.deltaTime*rate*CONSTANTS._ROTATESPEED;
		}
		// Removes the last frame's overshoot by setting the exact target pose.
		thisTransform.rotation = endRotation;
		thisTransform.position = endPosition;
		rotating = false;
		rotateing[wallIndex] = false;
		counterTime++;
	}
	
	/// <summary>
	/// Runs like rotateAllWalls but pivots on otherTransform's position, and its end pose is the
	/// wall's own starting pose.
	/// </summary>
	public IEnumerator RotateWallsSlowContinuous(int wallIndex, Transform thisTransform, Transform otherTransform,Vector3 rotateAxis, float degrees, float totalTime)
	{
		if(rotateing[wallIndex]== true) {
			yield break;
		}
		
		rotating = true;
		rotateing[wallIndex] = true;
		Quaternion startRotation = thisTransform.rotation;
		Vector3 startPosition = thisTransform.position;
		// Read from the wall itself, so each round finishes by putting the wall back where it
		// began.
		Quaternion endRotation = thisTransform.rotation;
		Vector3 endPosition = thisTransform.position;
		
		thisTransform.rotation = startRotation;
		thisTransform.position = startPosition;
		float rate = degrees/totalTime;
		
		double i = 0.0f;
		while(i < degrees) {
			yield return null;
			// Rotates at half the counted rate, so a round turns degrees/2 over totalTime before
			// the snap back.
			thisTransform.RotateAround(otherTransform.position, rotateAxis, Time.deltaTime*(rate/2));
			i += Time.deltaTime*rate; 
		}
		thisTransform.rotation = endRotation;
		thisTransform.position = endPosition;
		
		rotating = false;
		rotateing[wallIndex] = false;
		counterTime++;
	}
	
	/// <summary>
	/// Turns a wall about the origin like rotateAllWalls but does not snap it at the end; Update's
	/// INITIALIZE branch sets the final slots.
	/// </summary>
	public IEnumerator revertAllWalls(int wallIndex, Transform thisTransform, Transform otherTransform,Vector3 rotateAxis, float degrees, float totalTime)
	{
		if(rotateing[wallIndex]== true) {
			yield break;
		}
		
		rotating = true;
		rotateing[wallIndex] = true;
		Quaternion startRotation = thisTransform.rotation;
		Vector3 startPosition = thisTransform.position;
		Quaternion endRotation = otherTransform.rotation;
		Vector3 endPosition = otherTransform.position;
		
		thisTransform.rotation = startRotation;
		thisTransform.position = startPosition;
		float rate = degrees/totalTime;
		
		// Same angle count and speed scaling as rotateAllWalls.
		double i = 0.0f;
		while(i < degrees) {
			yield return null;
			thisTransform.RotateAround(Vector2.zero, rotateAxis, Time.deltaTime*rate*CONSTANTS._ROTATESPEED);
			i += Time.deltaTime*rate*CONSTANTS._ROTATESPEED;
		}

		// Clearing the busy flag and counting the wall lets Update see when all four have
		// finished.
		rotating = false;
		rotateing[wallIndex] = false;
		counterTime++;
	}
	
	//Manage Getters and Setter of State
	public bool isWallInitialized()
	{
		return this.wallInitialized;
	}
	
	public bool isWallScaledUp()
	{
		return this.wallScaledUp;
	}

	public bool isWallRevertedBack()
	{
		// True once INITIALIZE has snapped the walls back, until Start runs again.
		return this.revertedBack;
	}
	
	public void setSlowRotation(bool flag)
	{
		// Stores the flag for slowRotation.
		this.slowRotation = flag;
	}
}
