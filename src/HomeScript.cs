/*
 * Drives the main menu scene by showing one panel at a time among the home, mode, settings,
 * play-services and quit panels, and by remembering which panel Back returns to. Start picks the
 * first panel, updates the rate-prompt counter, subscribes to sign-in and cloud-sync events and
 * may start a first sign-in. OnDestroy removes the sign-in handlers. Most button handlers first
 * call CanSwitch, which blocks input while a UI animation runs, a popup exists, or the click or
 * next-page sound is playing. Most actions then do their work in the click sound's callback.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using UnityEngine.UI;
using System;

public class HomeScript : MonoBehaviour {

	[Header ("UIs")]
	public GameObject LauncherUI;
	public GameObject HomeUI;
	public GameObject ModeUI;
	public GameObject SettingsUI;
	public GameObject PlayServicesUI;
	public GameObject QuitUI;
	public GameObject VideoUI;
	public GameObject Ask4Rate;

	public ModeScript ms;
    
    [achievment]
    public string FacebookAchievement;
    [achievment]
    public string MoreGamesAchievement;
    [achievment]
    public string ShareAchievement;
    [achievment]
    public string NewsLetterAchievement;

    /// <summary>
    /// currentUI is the panel on screen and previousUI is where Back goes. Whenever Home becomes
    /// current, previousUI is set to QuitUI, so Back from Home opens the quit panel.
    /// </summary>
    GameObject currentUI;
	GameObject previousUI;

	/// <summary>
	/// Found in Start and read by CanSwitch, so it must be set before any handler runs.
	/// </summary>
	UI uiAnim;

	// ADSPRITE
	public AdsSprite adsprite;

	//PLAYSERVICES
	public Sprite spConnected;
	public Sprite spNotConnected;
	public Sprite spIos;

	public Image icnGameCenter;
	public Button btnAchievement;
	public Button btnLeaderboard;
	public Button btnConnexion;
    
	
	// Use this for initialization
	void Start () {
        PluginScript.Instance.showPromo();
	    
		ModeUI.SetActive (false);
		SettingsUI.SetActive (false);
		PlayServicesUI.SetActive (false);
		QuitUI.SetActive (false);

		//ASK 4 RATE
		if (!Globals.I.AlreadyAsked) {
			if (Globals.I.showAsk4Rate.val && Globals.I.askHome.val > 9) {
				Ask4Rate.SetActive (true);
				Globals.I.askHome.val = 0;
				Globals.I.AlreadyAsked = true;
			} else {
				++Globals.I.askHome.val;
				Globals.I.AlreadyAsked = true;
			}
		}

		// When the previous scene asked to come back to custom or versus play, the menu opens on
		// the mode panel with Home as its back target.
		if(Globals.I.LoadToCustom || Globals.I.LoadToVersus)
		{
			ModeUI.SetActive(true);
			currentUI = ModeUI;	
			previousUI = HomeUI;
		}
		else
		{
			HomeUI.SetActive(true);
			currentUI = HomeUI;
			
			previousUI = QuitUI;
		}
		PlayServicesUI.SetActive(true);


		CollectionEventManager.eventGameServices_onSignInSucceeded += UpdateGPGS;
		CollectionEventManager.eventGameServices_onSignInCanceled += UpdateGPGS;
		CollectionEventManager.eventGameServices_onSignInFailed += UpdateGPGS;

		Cloud.I.OnSynchronized += NixLevelSelectorManager.Instance.map.InitMap;
		Cloud.I.OnSynchronized += NixLevelSelectorManager.Instance.UpdateLabel;

		// Runs only while the first-login flag is set and Core.IsAmazon() is false. The flag is
		// cleared before signIn, so this happens once.
		if (Globals.I.firstLoginPref.val && !AndroidPlugin.Core.IsAmazon()) 
		{
			Globals.I.firstLoginPref.val = false;
			AndroidPlugin.GameServices.signIn();
		}

		PlayServicesUI.SetActive (false);

        uiAnim = FindObjectOfType<UI>();

		SoundEventManager.I.PlayLoop (AudioCollection.I.music_menu_loop);
	}

	/// <summary>
	/// Delays every home entrance animation by the quit panel's first exit delay minus 0.5 s, then
	/// drops the last animation entry. For example, a delayOut of 1.2 adds 0.7 to each delayIn.
	/// Each call shifts the delays again and removes one more entry.
	/// </summary>
	public void UpdateHome()
	{	
		Pan p = HomeUI.GetComponent<Pan>();
		
		float quitDelayOut = QuitUI.GetComponent<Pan>().anim[0].delayOut;
		
		foreach(Pan.Anim anim in p.anim)
		{
			anim.delayIn += quitDelayOut-0.5f;
		}
		p.anim.RemoveAt(p.anim.Count-1);

		
		UpdateGPGS ();
        PluginScript.Instance.track("Home/");
	}

	/// <summary>
	/// Unsubscribes from the static sign-in events so they no longer call into this destroyed menu.
	/// </summary>
	void OnDestroy()
	{
		CollectionEventManager.eventGameServices_onSignInSucceeded -= UpdateGPGS;
		CollectionEventManager.eventGameServices_onSignInCanceled -= UpdateGPGS;
		CollectionEventManager.eventGameServices_onSignInFailed -= UpdateGPGS;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Quit()
	{
		if (!CanSwitch ())
			return;

		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			Application.Quit ();
		});
	}
	
	/// <summary>
	/// Checks run in order of priority, and the back sound plays before any of them. An open video
	/// or rate panel makes Back do nothing. Otherwise the shop closes first, then the launcher,
	/// then the mode panel's own Back if it returns true. After that comes the quit panel case, and
	/// finally the swap to previousUI.
	/// </summary>
	public void Back()
	{
		if (!CanSwitch ()) {
			return;
		}


		// Plays the back sound only when it is not already playing, so rapid presses do not stack
		// it.
		if (!SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_back).isPlaying)
			SoundEventManager.I.PlayMulti (AudioCollection.I.sfx_menu_back);

		if (VideoUI.activeSelf || Ask4Rate.activeSelf)
			return;

		if (currentUI == ModeUI && ms.ShopUI.activeSelf) {
			ms.Back();
			return;
		}

		if (LauncherUI.activeSelf) {
			LauncherUI.SetActive (false);
			return;
		}

		if (currentUI == ModeUI && ms.Back ())
			return;

        // Leaving the quit panel always lands on Home and hides the ad shown when that panel
        // opened.
        if (currentUI == QuitUI)
        {
            PluginScript.Instance.hidePub(0);

            previousUI = currentUI;
            currentUI = HomeUI;

            previousUI.SetActive(false);
            currentUI.SetActive(true);

            Track ();
            return;
        }
		
		// waitforfade sets the panel's fade target alpha to 0 one second later. GoTo sets it back
		// to 1 when the panel is entered.
		if (currentUI == PlayServicesUI) {
			StartCoroutine (waitforfade ());
		}

        // Swaps to previousUI without updating previousUI. The only exception is landing on Home,
        // where previousUI is reset to QuitUI. Landing on the quit panel shows an ad.
        previousUI.SetActive(true);
        currentUI.SetActive(false);
        currentUI = previousUI;

        if (currentUI == QuitUI)
        {
            PluginScript.Instance.showPub(0, 0, 0);
        }
        if (currentUI == HomeUI)
        {
            PluginScript.Instance.hidePub(0);
            previousUI = QuitUI;
        }

		Track ();
		
	}

	IEnumerator waitforfade() {
		yield return new WaitForSeconds (1f);
		PlayServicesUI.GetComponent<Pan> ().anim [0].toDisable.GetComponent<CanvasGroup> ().alpha = 0f;
	}

    /// <summary>
    /// Reports a screen path for the current panel; any panel not listed here reports nothing.
    /// </summary>
    void Track()
    {
		if (currentUI == HomeUI)
			PluginScript.Instance.track("Home/");
        if (currentUI == ModeUI)
            PluginScript.Instance.track("Mode/");
        if (currentUI == SettingsUI)
            PluginScript.Instance.track("Home/Settings");
        if (currentUI == QuitUI)
            PluginScript.Instance.track("Home/Quit");
		if (currentUI == PlayServicesUI)
			PluginScript.Instance.track("Home/PlayServices");
    }
	
	/// <summary>
	/// Hides the current panel, shows ui, remembers the old panel for Back and tracks the change.
	/// Every call also schedules ActivatePub, which shows an ad 1.5 s later.
	/// </summary>
	public void GoTo(GameObject ui)
	{
		if (!CanSwitch ())
			return;
		
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_nextpage);

		// With no level unlocked, choosing the mode panel instead starts the tutorial: menu music
		// stops, the first level is set in Classic mode, and the Loading scene is loaded with Game
		// as its target. The panel switch below still runs in this call.
		if (ui == ModeUI && Globals.I.level_unlocked.val == 0) {
			SoundEventManager.I.StopLoopNow (AudioCollection.I.music_menu_loop);
			
			Globals.I.level = LevelSetterManager.I.levels [0];
			Globals.I.mode = Enums.eMode.Classic;
			
			Globals.I.currentLoadingScene = "Game";
			PluginScript.Instance.track ("Home/PlayTuto");
			
			Application.LoadLevel ("Loading");
		}

        StartCoroutine(ActivatePub());
		
		previousUI = currentUI;
		currentUI = ui;
		
		previousUI.SetActive(false);
		currentUI.SetActive(true);

        Track();

		if (ui == PlayServicesUI) {
			PlayServicesUI.GetComponent<Pan>().anim[0].toDisable.GetComponent<CanvasGroup>().alpha = 1f;
		}

	}

    public IEnumerator ActivatePub()
    {
        yield return new WaitForSeconds(1.5f);
        PluginScript.Instance.showPub(0, 0, 0);
    }

	/// <summary>
	/// Called by the sign-in events, by UpdateHome and after sign-out. It activates the panel so
	/// its children can be edited, then restores its earlier active state. When signed in, it shows
	/// the connected icon, reveals the achievement and leaderboard buttons and labels the button
	/// with the disconnect text. Otherwise it hides those buttons and shows the connect text.
	/// GetComponentsInChildren(true) also finds inactive children, and the first Text found is
	/// used.
	/// </summary>
	public void UpdateGPGS()
	{
		bool activeState = false;

		if (PlayServicesUI == null)
			return;

		if (PlayServicesUI.activeSelf)
			activeState = true;

		PlayServicesUI.SetActive (true);

		if(AndroidPlugin.GameServices.isSignedIn())
		{
			icnGameCenter.sprite = spConnected;
			
			btnAchievement.gameObject.SetActive(true);
			btnLeaderboard.gameObject.SetActive(true);
			btnConnexion.GetComponentsInChildren<Text>(true)[0].text = TextManager.translate["res_google_disconnect"].ToUpper();
		}else
		{
			icnGameCenter.sprite = spNotConnected;
			
			btnAchievement.gameObject.SetActive(false);
			btnLeaderboard.gameObject.SetActive(false);
			btnConnexion.GetComponentsInChildren<Text>(true)[0].text = TextManager.translate["res_google_connect"].ToUpper();
		}

		PlayServicesUI.SetActive (activeState);
	}

	/// <summary>
	/// Toggles the sign-in state. A sign-in result reaches the UI through the subscribed events,
	/// while sign-out refreshes the UI directly in the callback.
	/// </summary>
	public void ConnectButton()
	{
		if(!AndroidPlugin.GameServices.isSignedIn())
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				AndroidPlugin.GameServices.signIn();
			});
            PluginScript.Instance.track("Home/SignInGPGS");
        }else
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				AndroidPlugin.GameServices.signOut();
				UpdateGPGS();
			});
            PluginScript.Instance.track("Home/SignOutGPGS");
        }
	}
	
	public void ShowAchievs()
	{		
		if (!CanSwitch ())
			return;

        PluginScript.Instance.track("Home/ShowAchievements");

		// When not signed in, the tap starts a sign-in instead of opening achievements.
		if (!AndroidPlugin.GameServices.isSignedIn()) 
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				AndroidPlugin.GameServices.signIn();
			});
		}
		else
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				PluginScript.Instance.showAchievements ();
			});
		}
	}
	
	public void ShowLeaderboards()
	{		
		if (!CanSwitch ())
			return;

        PluginScript.Instance.track("Home/ShowLeaderboards");

		// When not signed in, the tap starts a sign-in instead of opening leaderboards.
		if (!AndroidPlugin.GameServices.isSignedIn()) 
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				AndroidPlugin.GameServices.signIn();
			});
		}else
		{
			SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
				PluginScript.Instance.showLeaderboards ();
			});
		}
		
	}
	
	public void MoreGames()
	{	
		if (!CanSwitch ())
			return;
		
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
            PluginScript.Instance.track("Home/MoreGames");
			PluginScript.Instance.submitAchievement(MoreGamesAchievement);
            PluginScript.Instance.showMoreGames();
        });
	}

	/// <summary>
	/// Submits the same MoreGamesAchievement as MoreGames.
	/// </summary>
	public void OtherGames()
	{	
		if (!CanSwitch ())
			return;
		
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
            PluginScript.Instance.track("Home/OtherGames");
            PluginScript.Instance.submitAchievement(MoreGamesAchievement);
            PluginScript.Instance.showOtherGames();
		});
	}

    public void ShowFacebook()
    {
		if (!CanSwitch ())
			return;
		
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			PluginScript.Instance.track("Home/Facebook");
			PluginScript.Instance.submitAchievement(FacebookAchievement);
			PluginScript.Instance.showMagmaFacebook();
		});
    }

    public void NewsLetter()
    {
		if (!CanSwitch ())
			return;
		
		string source = string.Empty;
		source = PluginScript.Instance.getPName();
		// Keeps the part of the package name after its last dot; for example, "a.b.game" gives
		// "game". With no dot, LastIndexOf returns -1, so the whole name is kept.
		source = source.Substring (source.LastIndexOf (".") + 1);
		
		string url = "https://m.publisher.example/redir.aspx?quid=nl&os=Android&source=" + source;
		
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			Application.OpenURL (url);
			PluginScript.Instance.submitAchievement(NewsLetterAchievement);
			PluginScript.Instance.track("Home/NewsLetter");
		});
    }

    public void Share()
    {
		if (!CanSwitch ())
			return;
		
		string link = "https://link.example/share";
		string share = TextManager.translate["res_share"];
		string subject = TextManager.translate["share_subject"];
		string title = TextManager.translate["share_title"];

		// The message takes the app name for %1s and the link for %2s. The subject and title only
		// take %1s.
		share = share.Replace("%1s", TextManager.translate["app_name"]);
		share = share.Replace("%2s", link);
		subject = subject.Replace("%1s", TextManager.translate["app_name"]);
		title = title.Replace("%1s", TextManager.translate["app_name"]);

		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			PluginScript.Instance.track("Home/Share");
			PluginScript.Instance.submitAchievement(ShareAchievement);
			PluginScript.Instance.share(share, subject, title, link);
		});
    }

    public void AppOfTheDay()
    {
		if (!CanSwitch ())
			return;
		
		PluginScript.Instance.track("Home/AppOfDay");
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			AppOfTheDayU5.Instance.Clicked();
		});
    }

    public void DisplayPolicies()
    {
		if (!CanSwitch ())
			return;
		
		PluginScript.Instance.track("Home/PrivacyPolicies");
		SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click, () => {
			Application.OpenURL ("https://www.publisher.example/privacypolicy/");
		});
    }

	public void SoundSlider()
	{
		// Plays the click only if it is not already playing, so dragging the slider does not stack
		// sounds.
		if(!SoundEventManager.I.findcfg(AudioCollection.I.sfx_menu_click).isPlaying)
		   SoundEventManager.I.Play (AudioCollection.I.sfx_menu_click);
	}

	public bool CanSwitch()
	{		
		bool isPopupActive = FindObjectOfType<PopUpScript>()!=null;

		// Only the click and next-page sounds block switching, so the back sound does not.
		bool isSoundPlaying = SoundEventManager.I.findcfg (AudioCollection.I.sfx_menu_click).isPlaying ||
                               SoundEventManager.I.findcfg (AudioCollection.I.sfx_menu_nextpage).isPlaying;

		if (uiAnim.inAnim || isPopupActive || isSoundPlaying)
			return false;

		return true;
	}
}
