using UnityEngine;

/// <summary>
/// Toggles the animator's isAnimate flag every TimerCondition physics ticks.
/// </summary>
public class blinkAnimationController : MonoBehaviour {

	private int timer=0;
	public int TimerCondition=400;
	//to start blinking animation true value of the var is require
	private bool blink=false;
	public Animator blinkAnimation;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void FixedUpdate () {
		timer++;
		// TimerCondition must be nonzero or the modulo throws. At 400, the flag flips on ticks
		// 400, 800 and so on.
		if(timer%TimerCondition==0){
			if(blink){
				blink=false;
			}else{
				blink=true;
			}
		}

		// The bool is pushed to the animator every tick, not only when it changes.
		if(blink){
			blinkAnimation.SetBool("isAnimate",true);
		}else{
			blinkAnimation.SetBool("isAnimate",false);
		}
	}
}
