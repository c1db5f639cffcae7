using UnityEngine;

/// <summary>
/// Puts the assigned particle system on the "Background" sorting layer with the given order, once
/// at start.
/// </summary>
public class particleLayerSortingScript : MonoBehaviour {

	public ParticleSystem particleSystem;
	public int particleSystemOrder; 

	// Use this for initialization
	void Start () {
		particleSystem.GetComponent<Renderer>().sortingLayerName = "Background";
		particleSystem.GetComponent<Renderer>().sortingOrder = particleSystemOrder;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
