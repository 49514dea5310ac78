/*
 * Drives one popup panel set up by one of four Init methods: a gift reveal, one button, two
 * buttons, or a message with no buttons that closes itself after 1.5 s. Each button gets the
 * caller's action plus a Close listener. Close slides the panel 450 units right, plays the colour
 * tween in reverse and destroys the object when the slide ends. Escape either skips the gift
 * reveal or closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PopUpScript : MonoBehaviour {

	public GameObject giftPanel;

	public GameObject doublePanel;
	public GameObject pnlPanel;

	public Text puDesc;
	public Text puDescGift;

	public Text puButtonDesc;
	public Text puRButtonDesc;
	public Text puLButtonDesc;

	public Button puButton;
	public Button puRButton;
	public Button puLButton;

	public Image puImageGift;

	public Image bg;

    public GameObject Gift;

    /// <summary>
    /// Kept so that Update can stop the pending reveal when Escape is pressed.
    /// </summary>
    IEnumerator giftRoutine;

    public void InitGiftPopUp(string _desc, Sprite _icn,  string _btnDesc, UnityEngine.Events.UnityAction _callback = null)
	{
		puDesc.enabled = false;
		giftPanel.SetActive (true);
		puButton.gameObject.SetActive (true);
		doublePanel.gameObject.SetActive(false);

		puDescGift.text = _desc;
		puButtonDesc.text = _btnDesc;
		puImageGift.sprite = _icn;

		if (_callback != null)
			puButton.onClick.AddListener(_callback);
		
        puButton.onClick.AddListener(() => { Close(); });

        // Panel and button are hidden again after being filled in; WaitAnimGift shows them after
        // 1.4 s, and Gift is shown in between.
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(false);
        Gift.SetActive(true);
        giftRoutine = WaitAnimGift();
        StartCoroutine(giftRoutine);
    }

    IEnumerator WaitAnimGift()
    {
        yield return new WaitForSeconds(1.4f);
        giftPanel.SetActive(true);
        puButton.gameObject.SetActive(true);
        Gift.SetActive(false);
    }

    public void InitPopUpSingle(string _desc, string _btnDesc, UnityAction _callback = null, bool disable_bg = false)
	{
        // The description, gift panel and double panel are null-checked here, so this setup also
        // works on prefabs without them; the single button, its label and bg are required.
        if (puDesc != null)
		    puDesc.enabled = true;
        if (giftPanel != null)
            giftPanel.SetActive (false);
        puButton.gameObject.SetActive (true);
        if (doublePanel != null)
            doublePanel.gameObject.SetActive(false);

        if (puDesc != null)
		    puDesc.text = _desc;
		puButtonDesc.text = _btnDesc;

        bg.enabled = !disable_bg;

		if (_callback != null)
			puButton.onClick.AddListener (() => {
				_callback ();
			});

        puButton.onClick.AddListener (() => { Close(); });
	}

	public void InitPopUpDouble(string _desc, string[] _btnDescs, UnityAction[] _callbacks = null, bool playAnim = false)
	{
		puDesc.enabled = true;
		giftPanel.SetActive (false);
		puButton.gameObject.SetActive (false);
		doublePanel.gameObject.SetActive(true);
		puDesc.text = _desc;
		// _btnDescs needs at least two entries, index 0 for the left button and 1 for the right; a
		// non-null _callbacks needs the same.
		puLButtonDesc.text = _btnDescs[0];
		puRButtonDesc.text = _btnDescs[1];
		if (_callbacks != null)
		{
			puLButton.onClick.AddListener (_callbacks[0]);
			puRButton.onClick.AddListener (_callbacks[1]);
		}
        puLButton.onClick.AddListener(() => { Close(); });
        puRButton.onClick.AddListener(() => { Close(); });

        // With playAnim, both panels stay hidden for 0.5 s; without it, bg gets an alpha of
        // 162/255, about 64% opacity.
        if (playAnim)
        {
            doublePanel.gameObject.SetActive(false);
            pnlPanel.SetActive(false);
            StartCoroutine(AnimPopUp());
        }
        else
            bg.color = new Color(54/255f, 54/255f, 54/255f, 162/255f);
    }

    IEnumerator AnimPopUp()
    {
        yield return new WaitForSeconds(0.5f);
        doublePanel.gameObject.SetActive(true);
        pnlPanel.SetActive(true);
    }

    public void InitPopUpNoButtons(string _desc)
    {
        puDesc.enabled = true;
        giftPanel.SetActive(false);
        puButton.gameObject.SetActive(false);
        doublePanel.gameObject.SetActive(false);
        puDesc.text = _desc;
        bg.enabled = false;

        // WaitForSeconds runs on scaled time, so a paused game would keep the timed close from
        // ever firing.
        if (Time.timeScale == 0f)
            Time.timeScale = 1f;

        StartCoroutine(WaitForClose());
    }

    IEnumerator WaitForClose()
    {
        yield return new WaitForSeconds(1.5f);
        Close();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While the gift animation is showing, Escape jumps straight to the revealed panel
            // instead of closing.
            if (Gift != null && Gift.activeSelf)
            {
                StopCoroutine(giftRoutine);
                giftPanel.SetActive(true);
                puButton.gameObject.SetActive(true);
                Gift.SetActive(false);
            }
            else
                Close();
        }
    }

    public void Close()
    {
        
        // Needs a TweenAnchoredPosition among the children and a TweenColor on this object.
        TweenAnchoredPosition tw = GetComponentInChildren<TweenAnchoredPosition>();
        tw.from = Vector2.zero;
        tw.to = new Vector2(450f,0f);
        tw.onFinish.AddListener(() => { Destroy(gameObject);});
        tw.PlayForward();
        tw.inverseReadingIn = true;

        GetComponent<TweenColor>().PlayReverse();
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0f);
    }

    IEnumerator CloseRoutine()
    {
        yield return new WaitForSeconds(0.1f);
    }
}
