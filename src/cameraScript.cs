using UnityEngine;

/// <summary>
/// Zooms the main camera in during a wrong move and back to its starting size when play resumes.
/// </summary>
public class cameraScript : MonoBehaviour {

	public float zoomedInSize = 3.5f;
	public float zoomSpeed = 2f;
	private Camera gameCamera;
	private float normalSize;

	void Start() {
		gameCamera = GetComponent<Camera>();
		normalSize = gameCamera.orthographicSize;
	}

	// Called every frame of a wrong move; each call zooms a step further until zoomedInSize.
	public void callZoomin() {
		gameCamera.orthographicSize = Mathf.Max(zoomedInSize, gameCamera.orthographicSize - zoomSpeed * Time.deltaTime);
	}

	public void setBackToNormal(bool isNormal) {
		if (isNormal) {
			gameCamera.orthographicSize = normalSize;
		}
	}
}
