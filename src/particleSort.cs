/*
 * Puts this object's renderer on the Background sorting layer at sortingOrder, default 5, once at
 * Start.
 */
using UnityEngine;
 
public class particleSort : MonoBehaviour {
    public int sortingOrder = 5;
 
    void Start () {
        gameObject.GetComponent<Renderer>().sortingLayerName = "Background";
        gameObject.GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
 
 
}
