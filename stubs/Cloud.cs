// Stand-in for the cloud-save service: no server here, so it reports one finished sync per scene that asks
// for it. Cloud.I creates the object in the current scene on first use (it goes with that scene); its first
// Update, after the scene's Starts have subscribed, raises OnSynchronized once.
using System;
using UnityEngine;

public class Cloud : MonoBehaviour
{
    static Cloud i;
    public static Cloud I { get { if (i == null) i = new GameObject("Cloud").AddComponent<Cloud>(); return i; } }

    public event Action OnSynchronized;

    void Update()
    {
        enabled = false;
        Debug.Log("Cloud synchronized");
        if (OnSynchronized != null)
            OnSynchronized();
    }
}
