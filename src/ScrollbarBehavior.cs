/*
 * Runs the crank Animator and crank sound loop while the scrollbar is dragged.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollbarBehavior : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
        public Animator crank;

        public void OnBeginDrag(PointerEventData eventData)
        {
                crank.enabled = true;
                SoundEventManager.I.PlayLoop(AudioCollection.I.sfx_ingame_manivelle_loop);
        }

        public void OnEndDrag(PointerEventData data)
        {
                crank.enabled = false;
                // Stops with StopLoopNow, unlike the scroll area's StopLoop.
                SoundEventManager.I.StopLoopNow(AudioCollection.I.sfx_ingame_manivelle_loop);
        }
}
