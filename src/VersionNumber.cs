using UnityEngine;

public class VersionNumber : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Application.version is the version string set in the player settings.
        GetComponent<UnityEngine.UI.Text>().text = Application.version;
	}
}
