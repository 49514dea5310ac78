/*
 * Runs scripted tutorial steps for levels 1, 2, 4, 7 and 10. StartTuto picks that level's TutoStep
 * array and calls NextStep, which advances one step per call. A step may open a translated popup
 * whose button runs the step's event, place the arrow over a target and grant one hint.
 * ChangeDelay varies the arrow tween's delay.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TutoStep
{
    public bool WithArrow = false;
    public bool WithPopUp = false;
    public bool WithReplaceName = false;
    /// <summary>
    /// Read only when WithArrow is set; the arrow goes to this object's world position plus
    /// ArrowOffset.
    /// </summary>
    public GameObject ArrowPos = null;
    public Vector3 ArrowScale;
    public Vector3 ArrowOffset = Vector3.zero;
    public string text_key;
    public Button.ButtonClickedEvent call;
    public bool giveHint;
    /// <summary>
    /// Popup prefab, which needs a RectTransform and a PopUpScript.
    /// </summary>
    public GameObject ToInstantiate;
}

public class Tutorial : MonoBehaviour {

    public TutoStep[] stepsLevel1;
    public TutoStep[] stepsLevel2;
    public TutoStep[] stepsLevel4;
    public TutoStep[] stepsLevel7;
    public TutoStep[] stepsLevel10;
    public GameObject Arrow;

    TutoStep[] steps;
    public int curstep;

    public void StartTuto()
    {
        // Starting at -1 makes the first NextStep show step 0; any other level id leaves steps as
        // it was.
        curstep = -1;

        switch (Globals.I.level.id)
        {
            case 1:
                steps = stepsLevel1;
                break;
            case 2:
                steps = stepsLevel2;
                break;
            case 4:
                steps = stepsLevel4;
                break;
            case 7:
                steps = stepsLevel7;
                break;
            case 10:
                steps = stepsLevel10;
                break;
        }

        NextStep();
    }

    public void NextStep()
    {
        // At the last step, only the arrow is hidden and curstep stays put; an empty array returns
        // at once, since -1 equals Length - 1.
        if (curstep == steps.Length - 1)
        {
            Arrow.SetActive(false);
            return;
        }

        curstep += 1;

        if (steps[curstep].WithPopUp)
        {
            GameObject PU = Instantiate(steps[curstep].ToInstantiate);
            PU.transform.SetParent(GameObject.Find("pnl_ui").transform);
            PU.transform.localScale = Vector3.one;

            RectTransform rt = PU.GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            // Anchors stretch the popup over pnl_ui, reaching 10 units past the left, right and
            // bottom edges and 60 past the top.
            rt.offsetMin = new Vector2(-10, -10);
            rt.offsetMax = new Vector2(10, 60);

            PopUpScript pu = PU.GetComponent<PopUpScript>();
            string desc = TextManager.translate[steps[curstep].text_key];
            // With WithReplaceName, %1s in the text becomes the translated app name.
            if (steps[curstep].WithReplaceName)
                desc = desc.Replace("%1s", TextManager.translate["app_name"]);
            pu.InitPopUpSingle(desc.ToUpper(), TextManager.translate["res_next"].ToUpper(), steps[curstep].call.Invoke, false);

            if (Globals.I.level.id == 1 && curstep == 4)
                rt.GetChild(0).localPosition = new Vector3(0f, 167f, -1f);
        }

        Arrow.SetActive(steps[curstep].WithArrow);

        if (Arrow.activeSelf)
		{
            Arrow.transform.position = steps[curstep].ArrowPos.transform.position + steps[curstep].ArrowOffset;
            Arrow.transform.localScale = steps[curstep].ArrowScale;
		}

        if (steps[curstep].giveHint)
            BonusManager.GiveItem("hint", 1);
    }

    public void DisableArrow()
    {
        Arrow.SetActive(false);
    }

    TweenRotation _arrowTween;
    TweenRotation arrowTween
    {
        get
        {
            if (_arrowTween == null)
                _arrowTween = Arrow.GetComponent<TweenRotation>();
            return _arrowTween;
        }
    }

    int callCount = 0;
    public void ChangeDelay()
    {
        callCount += 1;
        // Every fourth call sets a 1 s delay and resets the count; the next call sets the delay
        // back to 0.
        if (callCount==4)
        {
            arrowTween.delay = 1f;
            callCount = 0;
        }
        if (callCount==1)
            arrowTween.delay = 0f;
    }
}
