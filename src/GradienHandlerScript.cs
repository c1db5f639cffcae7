/*
 * Colours this object's Image from a gradient at position t and, when a score Text is attached,
 * shows a positive value on that label placed at the same height t; a value of zero or below
 * clears the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class GradienHandlerScript : MonoBehaviour {
	public Gradient gradient;
	public Text score;

	// Use this for initialization
	void Start () {
	
	}

	public void setGradientColor(float t, string value){
		gameObject.GetComponent<Image>().color = gradient.Evaluate (t);

		if (score != null) {
			// int.Parse throws on text that is not a whole number, so value must hold digits.
			if(int.Parse(value) > 0){
				setText(t, value);
			}else{
				score.text = string.Empty;
			}
		}
	}

	public void setText(float t, string value){
		Debug.Log("Fill rate"+t);
		score.text = value;
		Vector2 maxDim = score.gameObject.GetComponent<RectTransform> ().anchorMax;
		// Anchors are fractions of the parent, so t = 0.4 places the label in the band from 0.4 to
		// 0.45 of the parent's height.
		maxDim.y = t+0.05f;
		score.gameObject.GetComponent<RectTransform> ().anchorMax = maxDim;
		Vector2 minDim = score.gameObject.GetComponent<RectTransform> ().anchorMin;
		minDim.y = t;
		score.gameObject.GetComponent<RectTransform> ().anchorMin = minDim;
	}
}
