/*
 * Moves this object across the screen with iTween in a loop. When no tween is running, Update
 * picks a target at x -9 and a random height, since isLeftToRight is only ever set true. It turns
 * the object and starts a 20-second linear move. onCompleteAnim clears isTweening and puts the
 * object back at x 9 with a new random height, so the next Update starts another pass.
 */
using UnityEngine;

public class spaceCometAnimation : MonoBehaviour {
	
	private int count;
	private bool isLeftToRight = true;
	private bool isTweening;
	public ParticleSystem particleSystem;
	private Vector3 orgPosn;
	private float lastRotate;
	
	void Start () {
		count = 0;
		isTweening = false;
		orgPosn = this.gameObject.transform.position;
		isLeftToRight = true;
		particleSystem.GetComponent<Renderer>().sortingLayerName = "Background";
	}
	
	void Update () {
		Vector3 newPos = new Vector3();
		float randPosition = 0.0f;

		if(isLeftToRight == true) {
			// Integer arguments make this the int overload, so heights are whole numbers 0 to 6.
			randPosition = Random.Range(0,7);	
			newPos = new Vector3(-9.0f, randPosition, 0.0f);
		} else {
			randPosition = Random.Range(0,7);
			newPos = new Vector3(9.0f, randPosition, 0.0f);
		}

		if(!isTweening) {
								
			// The direction runs from the target back to the object.
			Vector3 relativePos = (transform.position - newPos).normalized;
			Quaternion qrot = Quaternion.LookRotation(relativePos);
			// Slerp clamps t at 1, so any frame longer than 0.01 seconds lands fully on qrot.
			transform.rotation = Quaternion.Slerp(transform.rotation, qrot, Time.deltaTime*100);

			// Set before MoveTo so later frames skip this block until onCompleteAnim clears it.
			isTweening = true;
			iTween.MoveTo(this.gameObject, iTween.Hash("position", newPos, "time", 20, "delay", 0, 
													"easetype", "linear", 
													"onComplete", "onCompleteAnim", 
													"onUpdate", "onUpdate",
													"onStart", "onStart"));
		}
	}
	
	void onStart() {
	}
	
	void onUpdate() {
		count++;
		if(count>25) {
			count=0;
		}
	}
	
	void onCompleteAnim() {
		isTweening = false;
		// Int overload again: a height from -7 to 1.
		orgPosn.y = Random.Range(-7, 2);
		this.gameObject.transform.position = orgPosn;
		int randomSignToRotate = Random.Range(0, 3);
		orgPosn.x = 9.0f;
		this.gameObject.transform.position = orgPosn;
		isLeftToRight = true;
	}
}
