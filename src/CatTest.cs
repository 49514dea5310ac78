/*
 * GoHome loads the Home scene by name, replacing the current scene.
 */
using UnityEngine;

public class CatTest : MonoBehaviour { 

    public void GoHome()
    {
        Application.LoadLevel("Home");
    }
}
