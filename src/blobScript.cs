/*
 * Runs the central blob of a swipe game. It reads a mouse or touch drag, sorts it into one of four
 * directions, and checks it against the wall the scene manager marks as correct. It then moves,
 * shrinks, recolours and scores the blob as the scene manager's state changes. FixedUpdate reads
 * input only in PLAY, Update animates each other state, and a wall hit in SWIPED scores the move
 * and enters COLLISION; the tween callback afterCollision then returns to PLAY with a new colour.
 * Score, swipe count, shrink rate and the tutorial-finished flag are static, so every instance
 * shares them and they outlive a scene reload. A four-step tutorial requires TOP, RIGHT, BOTTOM,
 * LEFT in that order before normal play.
 */
using UnityEngine;

public class blobScript : MonoBehaviour {

	private  sceneManagerScript scenemanager;
	private  backgroundManagerScriptNoLock backgroundmanager;
	private  cameraScript gameCamera;
	private plusOneAnim plusoneanim;
	private UIScript uimanager;
	private wallScript wallManager;

	/// <summary>
	/// Set by initBlob and cleared at game over, so each INITIALIZE phase runs initBlob exactly
	/// once before scaling up.
	/// </summary>
	private bool blobSet;
	private bool blobScaledUp;
	/// <summary>
	/// True once setTutorial has spawned the arrows for the current step; checkIfTutorial then
	/// switches from spawning to animating.
	/// </summary>
	private bool tutorialset;
	/// <summary>
	/// Set on the first animation frame and not cleared in this class, so the arrow pulse is seeded
	/// from the last arrow only once.
	/// </summary>
	private bool tutAnimating;

	/// <summary>
	/// While true, checkIfShrink reduces the scale every frame; a completed swipe turns it off and
	/// assignNewColor may turn it back on.
	/// </summary>
	private static bool shrinkEnabled = false;
	private static bool isScaleDownFactorSet = false;

	/// <summary>
	/// Makes the GAMEOVERSCENE reset block run once per game over; every INITIALIZE frame clears it
	/// again.
	/// </summary>
	private bool resetBlob;
//	CORRECT checks whether complementary color has hit the blob
	private static bool CORRECT = false;
	/// <summary>
	/// Becomes true when the tutorial's four steps are done and is cleared only on application
	/// quit, so reloading the scene skips the tutorial.
	/// </summary>
	private static bool noTutorial = false;
	/// <summary>
	/// Stops the COLLISION tweens from restarting each frame; the afterCollision callback clears
	/// it.
	/// </summary>
	private bool isAfterCollision = false;

	private Vector2 tempBlobScale = Vector2.zero;
	/// <summary>
	/// Offset toward the chosen wall, set by swipe classification; only one axis is ever non-zero,
	/// and each PLAY step zeroes it.
	/// </summary>
	private Vector2 newPosition;
	/// <summary>
	/// Target that the SWIPED and WRONGMOVE movement heads for.
	/// </summary>
	private Vector2 tempNewPosition;
	private Vector2 mouseDownPos;
	private Vector2 mouseUpPos;

	private static int SCORE = 0;
	private static int GAIN = 0;
	private static int SWIPESMade = 0;
	/// <summary>
	/// Index from 0 to 3 into the scene manager's colour array, kept so the next random colour
	/// differs from the current one.
	/// </summary>
	private static int currentColorIndex = 0;

	private int requiredDiamondsToUnlock = 1;

	/// <summary>
	/// Shrink rate is 1/scaleDenominator per frame at 67 frames per second. A denominator of 100
	/// shrinks the blob from scale 1 to 0 in 100/67, about 1.5 seconds.
	/// </summary>
	private static float scaleDenominator = 0;
	private static float scaleDownFactor = 0;
	/// <summary>
	/// Equals distanceToMove minus 0.5; the wrong-move approach uses it so the blob stops short of
	/// the wall.
	/// </summary>
	private float dist = 0;
	/// <summary>
	/// Distance from the blob to wallTemp minus the blob renderer's bounds max x. It is the length
	/// of a successful swipe.
	/// </summary>
	private float distanceToMove = 0;

	private Color tempColor;


	/// <summary>
	/// Compared by name with the scene manager's correct wall, so the member names must match that
	/// wall value's string form.
	/// </summary>
	public enum SWIPE {RIGHT, TOP, LEFT, BOTTOM, NONE};
	public SWIPE Swipe;

	/// <summary>
	/// True when the blob moved since the previous Update; while it is true a new press does not
	/// start a drag.
	/// </summary>
	private bool isSwipeTaken;

	/// <summary>
	/// True from a press until the drag is classified or the button is released.
	/// </summary>
	private bool isSwiping;
	private Vector2 oldPos;
	private Vector2 currPos;

	/// <summary>
	/// Tutorial steps 0 to 3 select the required direction; 4 or more means the tutorial is done.
	/// ResetTutorial raises it on every wall hit, tutorial or not.
	/// </summary>
	private int tutorialCount = 0;
	/// <summary>
	/// True asks checkIfTutorial to run setTutorial for the current step; ResetTutorial sets it
	/// again after each hit.
	/// </summary>
	private bool isChangeTutorialSet = true;
	public GameObject tutArrow;
	public GameObject tutHand;
	private GameObject maintutHand;
	/// <summary>
	/// The swipe length is measured against this wall's position.
	/// </summary>
	public GameObject wallTemp;

	/// <summary>
	/// Three tutorial arrows placed at tutPositions along the required direction; animTutArrows
	/// marks the one whose alpha is rising.
	/// </summary>
	private GameObject[] tutobjs = new GameObject[3];
	private float[] tutPositions = new float[] { 3.1f, 2.7f, 2.3f };
	private bool[] animTutArrows = new bool[3];

	void Start () {
		// Collaborators are found by object name, so each named object must exist with the
		// component or later calls fail.
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		gameCamera = GameObject.Find("Main Camera").GetComponent<cameraScript>();
		plusoneanim = GameObject.Find("UIManager").GetComponent<plusOneAnim>();

		backgroundmanager = GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();

		uimanager = GameObject.Find("UIManager").GetComponent<UIScript>();
		wallManager = GameObject.Find("Wall").GetComponent<wallScript>();

		blobSet = false;
		tempBlobScale = Vector2.zero;
		blobScaledUp = false;
		// The statics must be reset here because they keep their values across scene reloads.
		CORRECT = false;
		isScaleDownFactorSet = false;
		shrinkEnabled = false;


		isSwiping = false;

		SCORE = 0;
		SWIPESMade = 0;

		// A tutorial finished earlier in this run stays finished after a scene reload.
		tutorialCount = noTutorial ? 4 : 0;
		isChangeTutorialSet = true;

		isSwipeTaken = false;
		requiredDiamondsToUnlock = 1;

		initializeTutorial();

		// The drag threshold is a fraction of screen width in pixels. For example, a 1080-pixel
		// width and a fraction of 0.05 give 54 pixels.
		CONSTANTS._FLATTOUCHTHRESHOLD = Screen.width * CONSTANTS._PERCENTTOUCHTHRESHOLD;
	}

	private void initializeTutorial() {
		maintutHand = (GameObject)Instantiate(tutHand, new Vector2(0, -2.5f), Quaternion.Euler(0, 0, 0));
		maintutHand.gameObject.GetComponent<Renderer>().enabled = false;
	}

	public bool getNoTutorial() {
		return noTutorial;
	}

	private void checkIfTutorial() {
		// Once noTutorial is set, the arrows are already destroyed and nothing is left to do.
		if (noTutorial) {
			return;
		}

		// Each step first spawns its arrows once, then pulses them every frame until a wall hit
		// advances tutorialCount.
		if (tutorialCount < 4 && !noTutorial) {
			if (!tutorialset && isChangeTutorialSet) {
				isChangeTutorialSet = false;
				setTutorial();
			} else if (tutorialset && !isChangeTutorialSet) {
				setTutorialAnim();
			}
		} else {
			// After step 3, the arrows are removed and noTutorial is set, so later frames return
			// early.
			for (int i = 0; i < tutobjs.Length; i++) {
				Destroy(tutobjs[i]);
			}

			disableTutorial();

			tutorialset = false;
		}

	}


	private void checkIfShrink() {
		if (shrinkEnabled) {
			// The loop can push the scale below zero for one frame; the next call clamps it to
			// zero, deactivates the blob and shows the end screen.
			if (transform.localScale.x > 0) {
				tempBlobScale = transform.localScale;
				// The shrink is time-based, so the rate holds at any frame rate, though timeScale
				// slows it too.
				tempBlobScale.x -= scaleDownFactor * Time.deltaTime * 67;
				tempBlobScale.y -= scaleDownFactor * Time.deltaTime * 67;
				transform.localScale = tempBlobScale;
			} else {
				transform.localScale = Vector2.zero;
				GetComponent<blobScript>().gameObject.SetActive(false);
				uimanager.showEndGameStuff();
			}
		}
	}


	void Update () {
		// While the ad prompt is shown, no state runs, including shrinking.
		if (uimanager.isAdPromptActive()) {
			return;
		}
		if (scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			checkIfTutorial();
		}

		checkIfShrink();

		// Score and swipes are zeroed on every INITIALIZE frame. initBlob sets colour and zero
		// scale once, and scaleUpBlob then grows the blob each frame, starting the same frame.
		if (scenemanager.isState(sceneManagerScript.GAMESTATE.INITIALIZE)) {
			SCORE = 0;
			SWIPESMade = 0;

			resetBlob = false;

			if (!blobSet) {
				initBlob();
			} 

			if (blobSet) {
				scaleUpBlob();
			}

		}

		if (scenemanager.isState(sceneManagerScript.GAMESTATE.REVERT)) {
			// The tween returns the blob to the centre over one second; its scaleBlob callback
			// restores PLAY.
			iTween.MoveTo(transform.gameObject, iTween.Hash("position", Vector3.zero, "time", 1, "onComplete", "scaleBlob"));
		}
	

		// Physics is re-enabled and, once per collision, the blob snaps back to the centre in 0.05
		// seconds at scale 1. The afterCollision callback then picks the next colour.
		if (scenemanager.isState(sceneManagerScript.GAMESTATE.COLLISION)) {
			GetComponent<Rigidbody2D>().isKinematic = false;
			if (!isAfterCollision) {
				Debug.Log("itween after collision has started");
				isAfterCollision = true;
				iTween.MoveTo(transform.gameObject, iTween.Hash("position", Vector3.zero, "time", 0.05f, "onComplete", "afterCollision"));
				iTween.ScaleTo(transform.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.01f, "easetype", "easeOutExpo", "islocal", true));
				
			}
		}

		// The blob is hidden with zero alpha, zero scale and the origin on every frame. The flag
		// and shrink state are reset once, with resetBlob guarding that block.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE)) {
			tempColor = transform.GetComponent<Renderer>().material.color;
			tempColor.a = 0;
			transform.GetComponent<Renderer>().material.color = tempColor;
			CORRECT = false;
			transform.localScale = Vector2.zero;
			transform.position = Vector2.zero;

			if (!resetBlob) {
				blobSet = false;
				isSwipeTaken = false;
				blobScaledUp = false;
				isScaleDownFactorSet = false;
				isSwiping = false;
				shrinkEnabled = false;

				scenemanager.resetINIT_SHRINK();
				resetBlob = true;

				requiredDiamondsToUnlock = 1;
			}
		}

		if (scenemanager.isState(sceneManagerScript.GAMESTATE.SWIPED)) {
			// Slides 15 units per scaled second toward the wall; hitting the wall calls
			// OnCollisionEnter2D.
			transform.position = Vector3.MoveTowards(transform.position, tempNewPosition, Time.deltaTime*15f);

		}
		// A wrong move hides the arrows, drops time to 0.2 speed, zooms the camera and eases the
		// blob toward the wrong wall.
		if (scenemanager.isState(sceneManagerScript.GAMESTATE.WRONGMOVE)) {

			for (int i = 0; i < tutobjs.Length; i++) {
				if (tutobjs[i] != null) {
					tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
					tempColor.a = 0;
					tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
				}
			}
			musicManager.instance.slowMo();

			Time.timeScale = 0.2f;

			// The sign of the single non-zero axis of newPosition chooses a target dist units from
			// the centre in that direction.
			if (newPosition != Vector2.zero) {
				if (newPosition.x > 0) {
					tempNewPosition = new Vector2(dist, 0);
				}
				if (newPosition.x < 0) {
					tempNewPosition = new Vector2(-dist, 0);
				}
				if (newPosition.y > 0) {
					tempNewPosition = new Vector2(0, dist);
				}
				if (newPosition.y < 0) {
					tempNewPosition = new Vector2(0, -dist);
				}
			}
			
			gameCamera.callZoomin();

			// At 4 units per scaled second and timeScale 0.2, the blob covers about 0.8 units per
			// real second.
			if (tempNewPosition != Vector2.zero) {
				Vector2 tempVec = transform.position;
				if (tempVec != tempNewPosition) {
					transform.position = Vector3.
						MoveTowards(transform.position, tempNewPosition, Time.deltaTime*4f);
				} 
			}
		}

		if (uimanager.getResetCamera()) {
			iTween.MoveTo(transform.gameObject, iTween.Hash("position", Vector3.zero, "time", 1));
		}

		//---------------- SWIPE TAKEN CHECKER
		currPos = gameObject.transform.position;
		// Any movement since last frame, whether from a tween or a slide, counts as busy and
		// blocks a new drag in FixedUpdate.
		if (currPos == oldPos) {
			isSwipeTaken = false;
		} else {
			isSwipeTaken = true;
		}
		oldPos = currPos;

	}



	void FixedUpdate() {
		// Input is also ignored while the shop is open.
		if (uimanager.isAdPromptActive() || uimanager.isShopActive()) {
			return;
		}

		if (scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			// Cleared every step so a direction from an earlier step is never reused.
			newPosition = Vector2.zero;
			SWIPE currSwipe = SWIPE.NONE;
			// On release, a drag still in progress is one that never passed the threshold or that
			// the tutorial rejected. It is classified here by quadrant with no minimum length.
			if (Input.GetMouseButtonUp(0)) {
				if (isSwiping) {
					// A blob shrunk below 0.01 freezes time and ends the game instead of moving.
					if (transform.localScale.x < 0.01f) {
						Time.timeScale = 0;
						uimanager.showEndGameStuff();
 					} else {


					mouseUpPos = Input.mousePosition;
					Vector2 distance = mouseUpPos - mouseDownPos;
					float dist1 = Vector3.Distance(transform.position, wallTemp.gameObject.transform.position);

					// Example: wall 5 units away and bounds max x of 0.5 give distanceToMove 4.5
					// and dist 4.0.
					distanceToMove = dist1 - GetComponent<Renderer>().bounds.max.x;
					this.dist = distanceToMove - 0.5f;

					// When the magnitudes are equal, the vertical direction wins. A drag exactly
					// along an axis goes that way; one with no length at all reads as BOTTOM.
					if (distance.x >= 0 && distance.y > 0) {
						if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
							currSwipe = SWIPE.RIGHT;
							newPosition.x = distanceToMove;
						} else {
							currSwipe = SWIPE.TOP;
							newPosition.y = distanceToMove;
						}
					} else if (distance.x < 0 && distance.y >= 0) {
						if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
							currSwipe = SWIPE.LEFT;
							newPosition.x = -distanceToMove;
						} else {
							currSwipe = SWIPE.TOP;
							newPosition.y = distanceToMove;
						}
					} else if (distance.x < 0 && distance.y < 0) {
						if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
							currSwipe = SWIPE.LEFT;
							newPosition.x = -distanceToMove;
						} else {
							currSwipe = SWIPE.BOTTOM;
							newPosition.y = -distanceToMove;
						}
					} else {
						if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
							currSwipe = SWIPE.RIGHT;
							newPosition.x = distanceToMove;
						} else {
							currSwipe = SWIPE.BOTTOM;
							newPosition.y = -distanceToMove;
						}
					}

					// During the tutorial a wrong direction is ignored; nothing moves, and the
					// release below ends the drag.
					if (checkIfRightMoveInTutorial(currSwipe)) {
						changeSwipeTo(currSwipe);

						shrinkEnabled = false;

						float distx = Vector3.Distance(transform.position, wallTemp.gameObject.transform.position);
						
						distanceToMove = distx - GetComponent<Renderer>().bounds.max.x;
						this.dist = distanceToMove - 0.5f;
						
						mouseDownPos = Vector2.zero;
						mouseUpPos = Vector2.zero;

						isSwiping = false;

						musicManager.instance.playCorrectMoveSound();

						// A match with the correct wall starts the SWIPED slide. Otherwise
						// WRONGMOVE begins, with a slow-motion sound when stored lives are above
						// zero.
						if (newPosition != Vector2.zero) {
							if (Swipe.ToString().Equals(scenemanager.getCorrectWall().ToString())) {
								tempNewPosition = newPosition;
								scenemanager.changeStateToSWIPED();
							} else {
								if (PlayerPrefs.GetInt("LIVES") > 0) {
									musicManager.instance.playSlowmoInSound();
									scenemanager.changeStateToWRONGMOVE();
								} else {
									musicManager.instance.playWrongMoveSound();
									tempNewPosition = newPosition;
									scenemanager.changeStateToWRONGMOVE();
								}

							}
						}
					}
					}

				}
				// Every release ends the drag, whether it was classified or not.
				isSwiping = false;					
			} 

			// A press starts a drag only while the blob is still and no drag is running.
			if (Input.GetMouseButtonDown(0) && !isSwipeTaken && !isSwiping) {
					mouseDownPos = Input.mousePosition;
					isSwiping = true;
			}

			// While the button is held, a drag is acted on as soon as it passes the threshold,
			// without waiting for release.
			if (Input.GetMouseButton(0)) { 
				if (isSwiping) {
					if (transform.localScale.x < 0.01f) {
						Time.timeScale = 0;
						uimanager.showEndGameStuff();
					} else {
						mouseUpPos = Input.mousePosition;
						Vector2 distance = mouseUpPos - mouseDownPos;
						// The magnitude test lets a diagonal drag count even when each axis alone
						// is under the threshold.
						if (Mathf.Abs(distance.x) >= CONSTANTS._FLATTOUCHTHRESHOLD || 
							Mathf.Abs(distance.y) >= CONSTANTS._FLATTOUCHTHRESHOLD || 
							distance.magnitude >= CONSTANTS._FLATTOUCHTHRESHOLD) {

							float dist1 = Vector3.Distance(transform.position, wallTemp.gameObject.transform.position);

							distanceToMove = dist1 - GetComponent<Renderer>().bounds.max.x;
							this.dist = distanceToMove - 0.5f;

							// The axis checks run right, left, down, up, and the first one past
							// the threshold wins. With a threshold of 50, a drag of (60, -80) is
							// RIGHT even though its vertical part is larger.
							if (distance.x >= CONSTANTS._FLATTOUCHTHRESHOLD) { //right
								currSwipe = SWIPE.RIGHT;
								newPosition.x = distanceToMove;
							} else if (distance.x <= -(CONSTANTS._FLATTOUCHTHRESHOLD)) { //left
								currSwipe = SWIPE.LEFT;
								newPosition.x = -distanceToMove;

							} else if (distance.y <= -(CONSTANTS._FLATTOUCHTHRESHOLD)) { //down
								currSwipe = SWIPE.BOTTOM;
								newPosition.y = -distanceToMove;
							
							} else if (distance.y >= (CONSTANTS._FLATTOUCHTHRESHOLD)) { //up
								currSwipe = SWIPE.TOP;
								newPosition.y = distanceToMove;
							} else if (distance.x > 0 && distance.y > 0) {
								if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
									currSwipe = SWIPE.RIGHT;
									newPosition.x = distanceToMove;
								} else {
									currSwipe = SWIPE.TOP;
									newPosition.y = distanceToMove;
								}
							} else if (distance.x < 0 && distance.y > 0) {
								if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
									currSwipe = SWIPE.LEFT;
									newPosition.x = -distanceToMove;
								} else {
									currSwipe = SWIPE.TOP;
									newPosition.y = distanceToMove;
								}
							} else if (distance.x < 0 && distance.y < 0) {
								if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
									currSwipe = SWIPE.LEFT;
									newPosition.x = -distanceToMove;
								} else {
									currSwipe = SWIPE.BOTTOM;
									newPosition.y = -distanceToMove;
								}
							} else {
								if (Mathf.Abs(distance.x) > Mathf.Abs(distance.y)) {
									currSwipe = SWIPE.RIGHT;
									newPosition.x = distanceToMove;
								} else {
									currSwipe = SWIPE.BOTTOM;
									newPosition.y = -distanceToMove;
								}
							}

							if (checkIfRightMoveInTutorial(currSwipe)) {
								changeSwipeTo(currSwipe);

								shrinkEnabled = false;

								float distx = Vector3.Distance(transform.position, wallTemp.gameObject.transform.position);
								
								distanceToMove = distx - GetComponent<Renderer>().bounds.max.x;
								this.dist = distanceToMove - 0.5f;
								
								mouseDownPos = Vector2.zero;
								mouseUpPos = Vector2.zero;

								isSwiping = false;

								musicManager.instance.playCorrectMoveSound();

								if (newPosition != Vector2.zero) {
									if (Swipe.ToString().Equals(scenemanager.getCorrectWall().ToString())) {
										tempNewPosition = newPosition;
										scenemanager.changeStateToSWIPED();
									} else {
										if (PlayerPrefs.GetInt("LIVES") > 0) {
											musicManager.instance.playSlowmoInSound();
											scenemanager.changeStateToWRONGMOVE();
										} else {
											musicManager.instance.playWrongMoveSound();
											tempNewPosition = newPosition;
											scenemanager.changeStateToWRONGMOVE();
										}
									}
								}
							}
						}
					}

				}
			}
		}	

		// A wall hit sets CORRECT. Outside COLLISION, each fixed step then eases the blob toward
		// the centre and sets PLAY. Only setCORRECT and the game-over reset clear the flag.
		if (getCORRECT() && scenemanager.getState() != sceneManagerScript.GAMESTATE.COLLISION){
			transform.position = Vector2.Lerp(transform.position, Vector2.zero, 9f * Time.deltaTime);
			distanceToMove = 0;
			scenemanager.changeStateToPLAY();
		}
	}

	private bool checkIfRightMoveInTutorial(SWIPE s) {
		// Steps 0 to 3 accept only TOP, RIGHT, BOTTOM, LEFT in turn. With tutorialCount at 4 or
		// more but noTutorial not yet set, every direction is rejected.
		if (!noTutorial) {
			if ((tutorialCount == 0) && s == SWIPE.TOP) {
				return true;
			} else if ((tutorialCount == 1) && s == SWIPE.RIGHT) {
				return true;
			} else if ((tutorialCount == 2) && s == SWIPE.BOTTOM) {
				return true;
			} else if ((tutorialCount == 3) && s == SWIPE.LEFT) {
				return true;
			} else {
				return false;
			}
		}
		return true;
	}

	private void checkWhetherToEnableShrink() {
		// At 0.95 scale the iTween named ScaleTo is stopped and shrinking begins.
		if (transform.localScale.x >= 0.95f) {
			iTween.StopByName("ScaleTo");
			enableShrink();
		}
	}



	public void isTutSet(bool flag) {
		tutorialset = flag;
	}

	void OnCollisionEnter2D(Collision2D collision) {
		// Only a hit while sliding after a correct swipe counts.
		if (scenemanager.isState(sceneManagerScript.GAMESTATE.SWIPED)) {

		if (maintutHand.GetComponent<Renderer>().enabled) {
			onCompleteAnim();
		}

		float xScale = this.gameObject.transform.localScale.x;
		// Points are given only after the tutorial. Scale 0.5 falls in (0.45, 0.52] and gains 4,
		// and smaller blobs score fewer points. A scale under 0.01 adds nothing and leaves GAIN at
		// its last value.
		if (noTutorial && tutorialCount > 3) {
			if (xScale >= 0.01f && xScale <= 0.3f) {
				GAIN = 1;
				SCORE += GAIN;
			}
			if (xScale > 0.3f && xScale <= 0.38f) {
				GAIN = 2;
				SCORE += GAIN;
			}
			if (xScale > 0.38f && xScale <= 0.45f) {
				GAIN = 3;
				SCORE += GAIN;
			}
			if (xScale > 0.45f && xScale <= 0.52f) {
				GAIN = 4;
				SCORE += GAIN;
			}
			if (xScale > 0.52f && xScale <= 0.6f) {
				GAIN = 5;
				SCORE += GAIN;
			}
			if (xScale > 0.6f && xScale <= 0.66f) {
				GAIN = 6;
				SCORE += GAIN;
			}
			if (xScale > 0.66f && xScale <= 0.72f) {
				GAIN = 7;
				SCORE += GAIN;
			}
			if (xScale > 0.72f && xScale <= 0.78f) {
				GAIN = 8;
				SCORE += GAIN;
			}
			if (xScale > 0.78f && xScale <= 0.85f) {
				GAIN = 9;
				SCORE += GAIN;
			}
			if (xScale > 0.85f && xScale <= 1f) {
				GAIN = 10;
				SCORE += GAIN;
			}
			uimanager.userProgressTopBarScript.checkIfTheAchievement(SCORE);

			plusoneanim.plusOne(GetComponent<Renderer>().material.color);
		}
		CORRECT = true;
		// Tutorial hits also count as swipes, so colour and diamond milestones include them.
		SWIPESMade++; 
		backgroundmanager.incrementBackgroundMoves();

		// Colours change once when the swipe count equals BEGIN_COLOR_UPDATE_AT, then at each
		// later multiple of BEGIN_SHADE_UPDATE_AT. Values 10 and 5 update at 10, 15, 20 and so on.
		if (SWIPESMade == scenemanager.getBEGIN_COLOR_UPDATE_AT()) {
			scenemanager.updateColorArray();
		}
		if (SWIPESMade > scenemanager.getBEGIN_COLOR_UPDATE_AT() && SWIPESMade % scenemanager.getBEGIN_SHADE_UPDATE_AT() == 0) {
			scenemanager.updateColorArray();
		}

		scenemanager.changeStateToCOLLISION();
		// A kinematic body stops further physics pushes until the COLLISION branch of Update turns
		// physics back on.
		this.gameObject.GetComponent<Rigidbody2D>().isKinematic = true;
		this.ResetTutorial();
		// Every DIAMOND_SPIN_AT swipes, the player gets 5 points and one more life stored under
		// the LIVES preference.
		if (SWIPESMade % scenemanager.getDIAMOND_SPIN_AT() == 0) {
			setBonus(5);

			musicManager.instance.playDiamondEarnedSound();
			PlayerPrefs.SetInt("LIVES", PlayerPrefs.GetInt("LIVES") + 1);
			plusoneanim.bonusAnim();
			transform.position = Vector2.zero;
			uimanager.flurryManager.getFlurryInstance().LogEvent("Diamond Earned");
		}

		}
	}

	public void PlusOneBonusAnim() {
		plusoneanim.bonusAnim();
	}

	private void initBlob() {
		// Range with integer bounds excludes 4, so the index is 0 to 3; assignNewColor then picks
		// a different one.
		currentColorIndex = UnityEngine.Random.Range(0, 4);
		name = CONSTANTS._BLOBNAME;
		assignNewColor();
		GetComponent<Renderer>().material.shader = CONSTANTS._SHADER;
		// Starting at zero scale lets scaleUpBlob grow the blob in over the following INITIALIZE
		// frames.
		transform.localScale = Vector2.zero;
		blobSet = true;

	}

	private void scaleUpBlob() {
		tempBlobScale = transform.localScale;
		if (tempBlobScale.x < 1) {
			tempBlobScale = transform.localScale;
		}
		// Each frame adds a fixed step until y reaches 1, then snaps to exactly 1. A step of 0.05
		// takes 20 frames.
		if (tempBlobScale.y < 1) {
			tempBlobScale.x += CONSTANTS._SCALEUPFACTOR;
			tempBlobScale.y += CONSTANTS._SCALEUPFACTOR;
			transform.localScale = tempBlobScale;
		} else {
			tempBlobScale.x = 1;
			tempBlobScale.y = 1;
			transform.localScale = tempBlobScale;
			blobScaledUp = true;
		}
	}

	/// <summary>
	///  tutorial functions planned are 
	///  setTutorial() - sets the tutorial logic
	///  setTutorialAnim() - sets the anmation of tutorial 
	///  resetTutorial() - will reset the tutorial after each show
	/// </summary>
	private void setTutorial() {
		// Arrows from the previous step are removed before new ones are made.
		for (int i = 0; i < tutobjs.Length; i++) {
			Destroy(tutobjs[i]);
		}

		string swipeDirection = string.Empty;

		// This mapping must match checkIfRightMoveInTutorial so the arrows point the accepted way.
		if (tutorialCount == 0) {
			swipeDirection = "TOP";
		} else if (tutorialCount == 1) {
			swipeDirection = "RIGHT";
		} else if (tutorialCount == 2) {
			swipeDirection = "BOTTOM";
		} else if (tutorialCount == 3) {
			swipeDirection = "LEFT";
		} else {
			swipeDirection = string.Empty;
		}

		maintutHand.gameObject.GetComponent<Renderer>().enabled = false;

		// Three arrows at distances 3.1, 2.7 and 2.3 are tinted like the blob at 0.25 alpha, and
		// the hand loops 2 units that way each second. With no tutArrow, tutorialset stays false
		// and the step shows nothing until the next hit.
		switch (swipeDirection) {
			case "RIGHT":
				if (tutArrow != null) {
				for (int i = 0; i < tutobjs.Length; i++) {
					tutobjs[i] = (GameObject)Instantiate(tutArrow
						, new Vector2(tutPositions[i], 0), Quaternion.Euler(0, 0, 0));
					tutobjs[i].GetComponent<Renderer>().material.color = 
						GetComponent<Renderer>().material.color;
				}

				for (int i = 0; i < tutobjs.Length; i++) {
					tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
					tempColor.a = 0.25f;
					tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
				}

				iTween.MoveAdd(maintutHand.gameObject, iTween.Hash("x", 2f, 
					"time", 1, "delay", 0, "easetype", "linear", "looptype", "loop"));

				tutorialset = true;
				}
				break;
			case "LEFT":
				if (tutArrow != null) {
				for (int i = 0; i < tutobjs.Length; i++) {
					tutobjs[i] = (GameObject)Instantiate(tutArrow
						, new Vector2(-tutPositions[i], 0), Quaternion.Euler(0, 0, 180));
					tutobjs[i].GetComponent<Renderer>().material.color = 
						GetComponent<Renderer>().material.color;
				}

				for (int i = 0; i < tutobjs.Length; i++) {
					tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
					tempColor.a = 0.25f;
					tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
				}

				tutorialset = true;

				iTween.MoveAdd(maintutHand.gameObject, iTween.Hash("x", -2f, 
					"time", 1, "delay", 0, "easetype", "linear", "looptype", "loop"));
				}
				break;
			case "TOP":
				if (tutArrow != null) {
				for (int i = 0; i < tutobjs.Length; i++) {
					tutobjs[i] = (GameObject)Instantiate(tutArrow
						, new Vector2(0, tutPositions[i]), Quaternion.Euler(0, 0, 90));
					tutobjs[i].GetComponent<Renderer>().material.color = 
						GetComponent<Renderer>().material.color;
				}

				for (int i = 0; i < tutobjs.Length; i++) {
					tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
					tempColor.a = 0.25f;
					tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
				}

				iTween.MoveAdd(maintutHand.gameObject, iTween.Hash("y", 2f, 
					"time", 1, "delay", 0, "easetype", "linear", "looptype", "loop"));

				tutorialset = true;
				}
				break;
			case "BOTTOM":
				if (tutArrow != null) {
				for (int i = 0; i < tutobjs.Length; i++) {
					tutobjs[i] = (GameObject)Instantiate(tutArrow
						, new Vector2(0, -tutPositions[i]), Quaternion.Euler(0, 0, 270));
					tutobjs[i].GetComponent<Renderer>().material.color = 
						GetComponent<Renderer>().material.color;
				}

				for (int i = 0; i < tutobjs.Length; i++) {
					tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
					tempColor.a = 0.25f;
					tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
				}

				iTween.MoveAdd(maintutHand.gameObject, iTween.Hash("y", -2f, 
					"time", 1, "delay", 0, "easetype", "linear", "looptype", "loop"));

				tutorialset = true;
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Moves the hidden hand to a start point chosen by tutorialCount, which a collision has not
	/// yet raised.
	/// </summary>
	private void onCompleteAnim() {
		maintutHand.gameObject.GetComponent<Renderer>().enabled = false;
		if (tutorialCount == 1) {
			maintutHand.gameObject.transform.position = new Vector3(0.5f, 0.5f, 0);
		} else if (tutorialCount == 2) {
			maintutHand.gameObject.transform.position = new Vector3(1.5f, -1.5f, 0);
		} else if (tutorialCount == 0) {
			maintutHand.gameObject.transform.position = new Vector3(-1.5f, -1.5f, 0);
		}
	}

	private void setTutorialAnim() {
		if (!tutAnimating) {
			tutAnimating = true;
			// The pulse starts at index 2, the arrow nearest the blob.
			animTutArrows[2] = true;
		}

		// Each active arrow gains alpha per frame until it reaches 0.6, then resets to 0.25 and
		// passes the pulse outward to the arrow before it. Arrow 0 wraps back to 2, and since 2 is
		// visited later in the loop it restarts in the same frame.
		for (int i = 0; i < animTutArrows.Length; i++) {
		if (animTutArrows[i]) {
			if (tutobjs[i].GetComponent<Renderer>().material.color.a < 0.6f) {
				tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
				tempColor.a += CONSTANTS._TUTORIALANIMFACTOR;
				tutobjs[i].GetComponent<Renderer>().material.color = tempColor;
			} else {
				tempColor = tutobjs[i].GetComponent<Renderer>().material.color;
				tempColor.a = 0.25f;
				tutobjs[i].GetComponent<Renderer>().material.color =  tempColor;
				animTutArrows[i] = false;
				if (i == 0) {
					animTutArrows[animTutArrows.Length - 1] = true;
				} else {
					animTutArrows[i-1] = true;
				}
			}
		}
		}
	}

	public void assignNewColor() {
		// Restores normal time after a wrong-move slow-down or an end-game freeze.
		Time.timeScale = 1;

		scaleDenominator = scenemanager.getINIT_SHRINK();

		// Eight levels are checked against the swipe count, and a match becomes the new
		// INIT_SHRINK, cut to an integer. If level 3 is at 20 swipes with value 80, the blob from
		// then on shrinks to zero in 80/67, about 1.2 seconds.
		for (int level = 0; level <= 7; level++) {
			if (scenemanager.getShrinkAtLevel(level) == SWIPESMade) {
				scaleDenominator = scenemanager.getShrinkScaleValue(level);
				scenemanager.setINIT_SHRINK((int)scaleDenominator);
				isScaleDownFactorSet = false;
			} 
		}

		// The factor is recomputed only when a level matched or after a reset; a denominator set
		// by setScaleDenominator alone does not change it.
		if (!isScaleDownFactorSet) {
			isScaleDownFactorSet = true;
			scaleDownFactor = 1/scaleDenominator;
		}

		int temp = UnityEngine.Random.Range(0, 4);
		// Rerolling ensures the new index differs from the last; with four choices this ends
		// quickly.
		while (temp == currentColorIndex) {
			temp = UnityEngine.Random.Range(0, 4);
		}
		currentColorIndex = temp;

		tempBlobScale = transform.localScale;
		tempBlobScale.x = 1;
		tempBlobScale.y = 1;
		transform.localScale = tempBlobScale;

		// Shrinking stays off during the tutorial. Afterwards it turns on only once the score is
		// above zero, and otherwise keeps its current setting.
		if (tutorialCount < 4 && !noTutorial) {
			setShrinkEnabled(false);
		} else {
			if (SCORE > 0) {
				setShrinkEnabled(true);
			}
		}

		// Tutorial steps use the top and bottom wall colours in turn. After that a random entry
		// from the colour array is used, so it needs at least four entries.
		if (tutorialCount == 0) {
			GetComponent<Renderer>().material.color = wallManager.getWallColorFromName("top");
		} else if (tutorialCount == 1) {
			GetComponent<Renderer>().material.color = wallManager.getWallColorFromName("bottom");
		} else if (tutorialCount == 2) {
			GetComponent<Renderer>().material.color = wallManager.getWallColorFromName("top");
		} else if (tutorialCount == 3) {
			GetComponent<Renderer>().material.color = wallManager.getWallColorFromName("bottom");
		} else {
			GetComponent<Renderer>().material.color = scenemanager.currentArrayOfColor[temp];
		}
	}

	public int getTutorialCount() {
		return tutorialCount;
	}

	/// <summary>
	/// The REVERT tween ends here, and the state must become PLAY before the blob grows back to
	/// full size over a second.
	/// </summary>
	public void scaleBlob() {
		scenemanager.changeStateToPLAY();
		iTween.ScaleTo(transform.gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), 
			"time", 1, "easetype", "easeOutExpo", "islocal", true));

	}

	/// <summary>
	/// Runs when the COLLISION tween ends; clearing the guard lets the next hit start a fresh
	/// return tween.
	/// </summary>
	public void afterCollision() {
		isAfterCollision = false;
		distanceToMove = 0;
		scenemanager.changeStateToPLAY();
		assignNewColor();
	}

	public bool isBlobScaledUp() {
		return blobScaledUp;
	}

	public Color getColor() {
		return GetComponent<Renderer>().material.color;
	}

	public GameObject getBlobObj() {
		return gameObject;
	}

	/// <summary>
	/// Holds the points from the most recent scored hit, not the total.
	/// </summary>
	public int getGAIN() {
		return GAIN;
	}

	public bool getCORRECT() {
		return CORRECT;
	}

	public void setCORRECT(bool flag) {
		CORRECT = flag;
	}

	public int getSCORE() {
		return SCORE;
	}

	public int getSwipes() {
		return SWIPESMade;
	}

	public void changeSwipeTo(SWIPE s) {
		this.Swipe = s;
	}

	public void setShrinkEnabled(bool shrink) {
		shrinkEnabled = shrink;
	}

	private void enableShrink() {
		shrinkEnabled = true;
	}

	/// <summary>
	/// Adds to the shared static score, so it is lost on the next Start or INITIALIZE.
	/// </summary>
	public void setBonus(int bonus) {
		SCORE += bonus;
	}

	public void setScaleDenominator(float value) {
		scaleDenominator = value;
	}

	public void incrementRequiredDiamondsToUnlock() {
		requiredDiamondsToUnlock++;
	}

	public int getRequiredDiamondsToUnlock() {
		return requiredDiamondsToUnlock;
	}

	public void enableCollider2d() {
		transform.GetComponent<Collider2D>().enabled = true;
	}

	/// <summary>
	/// Called on every wall hit; it moves to the next step and asks for its arrows on the next PLAY
	/// frame.
	/// </summary>
	public void ResetTutorial() {
		tutorialCount++;
		isChangeTutorialSet = true;
		tutorialset = false;
	}

	private void setBlobScaledUp() {
		blobScaledUp = true;
	}

	/// <summary>
	/// noTutorial is static and kept in memory only, so each new run of the application shows the
	/// tutorial again.
	/// </summary>
	void OnApplicationQuit() {
		resetTutorialLocalStorage();
	}

	private void resetTutorialLocalStorage() {
		noTutorial = false;
	}

	private void disableTutorial() {
		noTutorial = true;
	}


}
