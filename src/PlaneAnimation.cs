/*
 * Moves this object across the screen with iTween. Whenever no move is running, Update turns it
 * toward a destination at x −7 or x 7 with a random height and starts a 20-second linear MoveTo.
 * iTween then calls onUpdate on each step and onCompleteAnim at the end, which clears isTweening
 * and puts the object back at x 7 on a random height, so the next frame starts another pass.
 */
using UnityEngine;

public class PlaneAnimation : MonoBehaviour {

	private int count;
	private bool isTweening;
	private Vector3 orgPosn;
	private float lastRotate = 0;
	private bool isLeftToRight = true;

	// Use this for initialization
	void Start () {
		count = 0;
		isTweening = false;
		orgPosn = gameObject.transform.position;
		isLeftToRight = true;
	}
	
	// Update is called once per frame
	void Update () {

		Vector3 destination;

		float angle = 0;
		if (isLeftToRight) {
			// Random.Range with int arguments excludes the upper bound, so the height is a whole
			// number from −5 to 6.
			angle = Random.Range(-5, 7);
			destination = new Vector3 (-7, angle, 0);
		} else {
			angle = Random.Range(-5, 7);
			destination = new Vector3 (7, angle, 0);
		}

		if(!isTweening){
			Vector3 targetAngle = (transform.position - destination).normalized;
			Quaternion targetRotation = Quaternion.LookRotation(targetAngle);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 100f);
			 
			// Set before starting the tween so later frames do not start a second MoveTo; only
			// onCompleteAnim clears it.
			isTweening = true;
			iTween.MoveTo(gameObject, iTween.Hash("position", destination, "time", 20, "delay", 0, "easetype", "linear", "onComplete" ,"onCompleteAnim", "onUpdate", "onUpdate", "onStart", "onStart"));
		}
	}

	void onStart(){
		
	}
	
	void onUpdate(){
		
		// Cycles count through 0 to 25, then back to 0.
		count++;
		if(count > 25)
			count = 0;
	}
	
	void onCompleteAnim(){
		isTweening = false;

		orgPosn.y = Random.Range(-5, 7);
		gameObject.transform.position = orgPosn;
		int randomSide = Random.Range(0, 3);
		orgPosn.x = 7;
		gameObject.transform.position = orgPosn;
		// Only true is ever assigned to isLeftToRight, so each pass heads for x −7.
		isLeftToRight = true;

	}
}
