/*
 * Offers a coin gift once every six hours through a button, with a countdown shown while it waits.
 * Start uses the saved lastGift time, or the one-time firstGift flag, to decide whether the gift
 * is open. Update then ticks the countdown and reopens the button when six hours pass. OpenGift
 * draws a random amount, and RedeemGift credits it, saves the time and schedules a reminder
 * notification. Clicks on the locked button play an error sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GiftScript : MonoBehaviour,IPointerClickHandler{

	public Text txtTimer;
	public GameObject icn;
	public Sprite coin;
	private Button _btn;
	private bool _available;
	private System.DateTime _lastGift;
	/// <summary>
	/// Cooldown length, set in Start; Update reads it, so Start must run first.
	/// </summary>
	private System.TimeSpan _6h;
	private int _value;

	private void Start(){
		_btn = GetComponent<Button>();
		System.DateTime now = System.DateTime.Now;
		_lastGift = Globals.I.lastGift.val;

		System.TimeSpan diff = now - _lastGift;
		_6h = new System.TimeSpan(6,0,0);
		// The first gift is open at once whatever lastGift holds. Resetting _lastGift here only affects
		// the countdown after redeeming, since RedeemGift sets it again.
		if(diff > _6h || Globals.I.firstGift.val){
			txtTimer.enabled = false;
			_btn.interactable = true;
			_available = true;
			icn.SetActive(true);
			_lastGift = System.DateTime.Now;
			if(Globals.I.firstGift.val){
				Globals.I.firstGift.val = false;
			}
		}else{
			txtTimer.enabled = true;
			_btn.interactable = false;
			_available = false;
			icn.SetActive(false);
		}
	}

	private void Update(){
		// Once open, the timer stays idle until RedeemGift clears _available.
		if(_available) return;
		System.TimeSpan diff = System.DateTime.Now - _lastGift;
		if(diff >= _6h){
			txtTimer.enabled = false;
			_btn.interactable = true;
			_available = true;
			icn.SetActive(true);
		}else{
			// Example: 1h 30m 5s since the last gift leaves 4:29:55, shown as 04:29:55.
			System.TimeSpan next = _6h - diff;
			txtTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}",next.Hours,next.Minutes,next.Seconds);
		}
	}

	public void OpenGift(){
		PluginScript.Instance.track("Home/OpenGift");
		SoundEventManager.I.Play(AudioCollection.I.sfx_menu_click, 0f);
		GameObject popUp = GameObject.Instantiate(Globals.I.prefPopUp);
		RectTransform t = popUp.GetComponent<RectTransform>();
		t.parent = transform.parent.parent;
		t.localScale = Vector3.one;
		t.localPosition = Vector3.zero;
		// Puts the popup's edges 10 units outside its anchors on every side.
		t.offsetMax = new Vector2(10,10);
		t.offsetMin = new Vector2(-10,-10);
		// The value must be drawn before RedeemGift, which credits _value.
		RandomizeValue();
		RedeemGift();
		string valueText = "<size=35> +</size>" + _value.ToString();
		popUp.GetComponent<PopUpScript>().InitGiftPopUp(valueText, coin,TextManager.translate["res_next"].ToUpper(), null);
		SoundEventManager.I.Play(AudioCollection.I.sfx_menu_gift, 0.85f);
	}

	public void RedeemGift(){
		txtTimer.enabled = true;
		_btn.interactable = false;
		_available = false;
		icn.SetActive(false);
		// Start compares against this saved time on the next launch, and the notification fires
		// six hours after it.
		Globals.I.lastGift.val = System.DateTime.Now;
		_lastGift = System.DateTime.Now;
		BonusManager.GiveItem("coins",_value);
		LocalNotif.I.addNotif(new NotifParams(Globals.I.lastGift.val.AddHours(6), TextManager.translate["res_notif_new_gift"],"Notif/Gift"));
		Globals.I.opened_gift.val++;
	}

	private void RandomizeValue(){
		// Fills 100 slots, so each amount's slot count is its percent chance. Richer players get
		// smaller gifts: the average is 59.9 coins below 50 and 29.1 at 1000 or more.
		int coinsBalance = BonusManager.GetItemBalance("coins");
		int[] bank = new int[100];
		if(coinsBalance < 50){
			bank[0] = 10;
			for(int i = 1;i < 25;i++){bank[i] = 20;}
			for(int i = 25;i < 65;i++){bank[i] = 50;}
			for(int i = 65;i < 90;i++){bank[i] = 100;}
			for(int i = 90;i < 100;i++){bank[i] = 300;}
		}else if(coinsBalance < 100){			
			for(int i = 0;i < 5;i++){bank[i] = 10;}
			for(int i = 5;i < 35;i++){bank[i] = 20;}
			for(int i = 35;i < 73;i++){bank[i] = 50;}
			for(int i = 73;i < 93;i++){bank[i] = 100;}
			for(int i = 93;i < 100;i++){bank[i] = 300;}
		}else if(coinsBalance < 500){			
			for(int i = 0;i < 10;i++){bank[i] = 10;}
			for(int i = 10;i < 45;i++){bank[i] = 20;}
			for(int i = 45;i < 80;i++){bank[i] = 50;}
			for(int i = 80;i < 95;i++){bank[i] = 100;}
			for(int i = 95;i < 100;i++){bank[i] = 300;}
		}else if(coinsBalance < 1000){			
			for(int i = 0;i < 34;i++){bank[i] = 10;}
			for(int i = 34;i < 68;i++){bank[i] = 20;}
			for(int i = 68;i < 88;i++){bank[i] = 50;}
			for(int i = 88;i < 98;i++){bank[i] = 100;}
			for(int i = 98;i < 100;i++){bank[i] = 300;}
		}else{
			for(int i = 0;i < 37;i++){bank[i] = 10;}
			for(int i = 37;i < 74;i++){bank[i] = 20;}
			for(int i = 74;i < 94;i++){bank[i] = 50;}
			for(int i = 94;i < 99;i++){bank[i] = 100;}			
			bank[99] = 300;
		}
		// Random.Range with ints excludes the upper bound, so any of the 100 slots can be picked.
		_value =bank[Random.Range(0,100)];
	}

	public void OnPointerClick(PointerEventData eventData){
		// A click on the active button is left to the button itself. The error sound plays only
		// when the gift is locked and the click sound is not already playing.
		if(GetComponent<Button>().IsInteractable() || SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying){
			return;
		}
		SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong, 0f);
	}

}
