using UnityEngine;
using System.Collections;

/// <summary>
/// Spins the small diamond one full turn about its vertical axis when a bonus diamond is earned.
/// </summary>
public class bonusDiamondAnim : MonoBehaviour {

	public float spinTime = 0.5f;
	private bool spinning;

	public void startDiamondAnimation() {
		// A spin already running is left to finish rather than restarted.
		if (!spinning) {
			StartCoroutine(spinDiamond());
		}
	}

	IEnumerator spinDiamond() {
		spinning = true;
		float turned = 0f;
		while (turned < 360f) {
			yield return null;
			float step = Mathf.Min(360f - turned, 360f * Time.deltaTime / spinTime);
			transform.Rotate(new Vector3(0, step, 0));
			turned += step;
		}
		spinning = false;
	}
}
