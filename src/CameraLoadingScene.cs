/*
 * Shows a loading screen. After 0.02 s it starts loading the scene named in Globals, or Home when
 * none is set, while Update animates dots after the loading text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraLoadingScene : MonoBehaviour
{
    public Text loading;

    private float last_change;
    private int step;

	// Use this for initialization
	void Start ()
    {
        last_change = 0.0f;
        step = 0;
        StartCoroutine("LoadNextScene");
	}
    
    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(.02f);
        if (Globals.I.currentLoadingScene != string.Empty)
        {
            Application.LoadLevelAsync(Globals.I.currentLoadingScene);
            // Cleared so that a later loading screen falls back to Home unless a new name is set.
            Globals.I.currentLoadingScene = string.Empty;
        }
        else
        {
            Application.LoadLevelAsync("Home");
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        last_change += Time.deltaTime;
        if(last_change > .25f)
        {
            // step cycles 0, 1, 2, 0 every quarter second, so one, two, then three dots show.
            step = (step == 2) ? 0 : step + 1;
            last_change = 0;
        }
        switch(step)
        {
            case 0:
                loading.text = TextManager.translate["res_loading"] + "." ;
                break;
            case 1:
                loading.text = TextManager.translate["res_loading"] + "..";
                break;
            case 2:
                loading.text = TextManager.translate["res_loading"] + "...";
                break;
        }
	}
}
