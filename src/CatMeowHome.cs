/*
 * Each click plays a cat sound picked at random.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CatMeowHome : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // Integer Random.Range excludes its maximum, keeping the index in range.
        SoundEventManager.I.PlayMulti(AudioCollection.I.sfx_ingame_cat[Random.Range(0, AudioCollection.I.sfx_ingame_cat.Length)], 0f);
    }
}
