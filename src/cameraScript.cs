using UnityEngine;

/// <summary>
/// Zooms the main camera in during a wrong move and back to its starting size when play resumes
/// or the round is given up.
/// </summary>
public class cameraScript : MonoBehaviour {

	public float zoomedInSize = 3.5f;
	public float zoomSpeed = 2f;
	private Camera gameCamera;
	private float normalSize;
	private UIScript uimanager;

	void Start() {
		gameCamera = GetComponent<Camera>();
		normalSize = gameCamera.orthographicSize;
		uimanager = GameObject.Find("UIManager").GetComponent<UIScript>();
	}

	// A give-up sets the UI's resetCamera for one frame; the round's end brings the camera back.
	void Update() {
		setBackToNormal(uimanager.getResetCamera());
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
