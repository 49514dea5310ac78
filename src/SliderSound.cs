/*
 * Loops the click sound from pointer press until release, stopping it immediately on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SliderSound : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    #region IPointerDownHandler implementation
    public void OnPointerDown (PointerEventData eventData)
    {
        SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_menu_click, 0, 0);
    }
    #endregion

    #region IPointerUpHandler implementation
    public void OnPointerUp (PointerEventData eventData)
    {
        SoundEventManager.I.StopLoopNow(AudioCollection.I.sfx_menu_click);
    }
    #endregion
}
