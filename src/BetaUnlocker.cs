/*
 * Holding a press on this object for five seconds, while unlockAll is still off, plays a victory
 * jingle, sets unlockAll and grants ten of each of three bonus items.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BetaUnlocker : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private float timer;

    private bool pressed;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        timer = 0;

        // Presses are ignored once unlockAll is set, so the reward is not granted twice.
        pressed = true && !Globals.I.unlockAll;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
    }

    private void Update()
    {
        if (!pressed) return;

        timer += Time.deltaTime;

        // Releasing early keeps the timer, but the next press zeroes it.
        if (timer >= 5)
        {
            SoundEventManager.I.Play(AudioCollection.I.jingle_victory, 0f);

            Globals.I.unlockAll = true;

            BonusManager.GiveItem("moretime/tries", 10);
            BonusManager.GiveItem("removeslot", 10);
            BonusManager.GiveItem("removecolor", 10);

            // Without this, Update would grant items again every frame while held.
            pressed = false;
        }
    }
}
