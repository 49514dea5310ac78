using UnityEngine;
using UnityEngine.UI;

public class LayoutElementTween : MonoBehaviour {

    LayoutElement l;
    bool started;

    float delta;

	void Start () {
        l = GetComponent<LayoutElement>();
        started = false;
    }
	
    public void StartAnim()
    {
        started = true;
        delta = 0f;
        transform.GetChild(0).FindChild("img_hint").localScale = Vector3.zero;
        transform.GetChild(0).FindChild("img_hint").GetComponent<TweenScale>().PlayForward();
    }

	void Update () {
        if (!started) return;
        // Doubling deltaTime makes the width grow from 0 to 60 in about half a second, after which
        // the component disables itself.
        delta += Time.deltaTime * 2;
        l.preferredWidth = Mathf.Lerp(0, 60, delta);
        if (delta >= 1) this.enabled = false;
	}
}
