using UnityEngine;
using UnityEngine.UI;
using AndroidPlugin;

public class UnityAdDisable : MonoBehaviour {

    Button _b;
    Image _i;
    Animator _a;

    Button b { get { if (_b == null) _b = GetComponent<Button>(); return _b; } set { _b = value; } }
    Image i { get { if (_i == null) _i = GetComponent<Image>(); return _i; } set { _i = value; } }
    Animator a { get { if (_a == null) _a = GetComponent<Animator>(); return _a; } set { _a = value; } }

    /// <summary>
    /// While no ad is ready, the button is disabled and its animation stopped, and the image is
    /// dimmed to 55% alpha.
    /// </summary>
    void Update()
    {
        b.enabled = UnityAdsManager.I.isUnityAdsReady();
        i.color = new Color(1, 1, 1, (UnityAdsManager.I.isUnityAdsReady() ? 1f : .55f));
        a.enabled = UnityAdsManager.I.isUnityAdsReady();
    }
}
