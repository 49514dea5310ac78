/*
 * Every frame writes the time to the next life into the attached Text. The button shows only while
 * the lives balance is below maxLives, so 3 of 5 lives shows it.
 */
using UnityEngine;
using CommonAnalytics;

public class TimerLife : MonoBehaviour
{

    UnityEngine.UI.Text label;
    public GameObject button;
    static TimerLife i;

    // Use this for initialization
    void Start()
    {
        label = GetComponent<UnityEngine.UI.Text>();
        EnableButton(BonusManager.GetItemBalance("lives") < BonusManager.Instance.maxLives);
    }

    // Update is called once per frame
    void Update()
    {
        label.text = LivesManager.GetTimerNextLife();
        EnableButton(BonusManager.GetItemBalance("lives") < BonusManager.Instance.maxLives);
    }

    public void EnableButton(bool show)
    {
        button.SetActive(show);
    }
}
