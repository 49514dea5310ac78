/*
 * Every frame ties this button to ad readiness. When ready, the button and animator are enabled
 * and the image is opaque; otherwise both are disabled and the image sits at 0.55 alpha. The
 * properties fetch each component on first access and cache it.
 */
using UnityEngine;
using UnityEngine.UI;
using AndroidPlugin;

public class UnityAdDisable : MonoBehaviour {

    Button _button;
    Image _image;
    Animator _animator;

    Button button { get { if (_button == null) _button = GetComponent<Button>(); return _button; } set { _button = value; } }
    Image image { get { if (_image == null) _image = GetComponent<Image>(); return _image; } set { _image = value; } }
    Animator animator { get { if (_animator == null) _animator = GetComponent<Animator>(); return _animator; } set { _animator = value; } }

    void Update()
    {
        button.enabled = UnityAdsManager.I.isUnityAdsReady();
        image.color = new Color(1, 1, 1, (UnityAdsManager.I.isUnityAdsReady() ? 1f : .55f));
        animator.enabled = UnityAdsManager.I.isUnityAdsReady();
    }
}
