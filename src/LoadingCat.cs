using UnityEngine;

public class LoadingCat : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Integer Random.Range excludes its upper bound, so the color is 1 through 8.
        GetComponent<CatScript>().color = (Enums.eColor)Random.Range(1, 9);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
