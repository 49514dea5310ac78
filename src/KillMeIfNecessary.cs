using UnityEngine;
using AndroidPlugin;
using IOSPlugin;

public class KillMeIfNecessary : MonoBehaviour
{
    public bool onIOS,
    onAmazon;
    // Use this for initialization
    void Start()
    {
        // Removes this object on Amazon builds only when onAmazon is set.
        if (onAmazon)
        {
            if (Core.IsAmazon())
                gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
