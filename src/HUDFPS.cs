using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour
{
	// Attach this to a UI Text to make a frames/second indicator.
	//
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.
	
	public  float updateInterval = 0.5f;
	
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void  Start()
	{
		timeleft = updateInterval;  
	}
	
	void  Update()
	{
		timeleft -= Time.deltaTime;
		// Adds this frame's instantaneous rate scaled by timeScale, so a paused game (timeScale 0,
		// and so deltaTime 0) adds nothing.
		accum += Time.deltaTime > 0 ? Time.timeScale/Time.deltaTime : 0;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			transform.GetComponent<Text>().text = format;
			
			// Under 10 FPS is red, 10 up to 30 yellow, 30 and above green.
			if(fps < 10)
				transform.GetComponent<Text>().color = Color.red;
			else 
				if (fps < 30)
					transform.GetComponent<Text>().color = Color.yellow;
			else
				transform.GetComponent<Text>().color = Color.green;
			// Restarting the interval and clearing the sums keeps each reading to one interval
			// only.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
