/*
 * Sets its Text to the translated player label, with %1s replaced by i and the result uppercased.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerName : MonoBehaviour {

    public int i;

	void Start () {
        GetComponent<Text>().text = TextManager.translate["res_player"].Replace("%1s", i.ToString()).ToUpper();
	}
}
