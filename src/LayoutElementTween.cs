/*
 * Grows its LayoutElement's preferred width from 0 to 60 over half a second once StartAnim is
 * called, while the child img_hint scales up from zero. The component disables itself when the
 * tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;

public class LayoutElementTween : MonoBehaviour {

    LayoutElement layoutElement;
    bool started;

    float progress;

	void Start () {
        layoutElement = GetComponent<LayoutElement>();
        started = false;
    }
	
    public void StartAnim()
    {
        started = true;
        progress = 0f;
        transform.GetChild(0).FindChild("img_hint").localScale = Vector3.zero;
        transform.GetChild(0).FindChild("img_hint").GetComponent<TweenScale>().PlayForward();
    }

	void Update () {
        if (!started) return;
        // Progress gains 2 per second, so the tween reaches 1 after about 0.5 seconds.
        progress += Time.deltaTime * 2;
        layoutElement.preferredWidth = Mathf.Lerp(0, 60, progress);
        if (progress >= 1) this.enabled = false;
	}
}
