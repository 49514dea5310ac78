/*
 * Switches off the TouchInputModule on this object when it starts.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchActivator : MonoBehaviour {

	// Use this for initialization
	void Start () {
        GetComponent<TouchInputModule>().enabled = false;
	}
}
