/*
 * Forwards a trigger to the parent CatScript's StartAsleep.
 */
using UnityEngine;

public class TriggerCatsEyes : MonoBehaviour
{
    public void Trigger()
    {
        GetComponentInParent<CatScript>().StartAsleep();
    }
}
