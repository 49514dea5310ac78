using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs vnt when the back (Escape) key is pressed while this object is active.
/// </summary>
public class BackButton : MonoBehaviour
{
    public UnityEvent vnt = new UnityEvent();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            vnt.Invoke();
    }
}
