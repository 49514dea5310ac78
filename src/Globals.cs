/*
 * Holds game-wide settings and stored player preferences on one scene object that survives scene
 * loads. Other code reaches it through the static accessor I, which finds the instance lazily if
 * Awake has not run yet. Awake keeps the first instance and destroys any later duplicate. When the
 * ResetPrefs flag is set in the inspector, Awake also wipes all stored PlayerPrefs.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{

    private static Globals _I = null;

    /// <summary>
    /// When ticked in the inspector, Awake deletes every PlayerPrefs key at startup, including
    /// whatever the preference fields below have stored.
    /// </summary>
    public bool ResetPrefs = false;

    public string currentLoadingScene;

    public Color cGoodPlace;
    public Color cBadPlace;
    public Color cEmpty;

    public GameObject pnlPref;
    public GameObject pnlLauncher;
    public GameObject prefPopUp;

    public bool EasyMode = false;
    public bool Custom = false;
    /// <summary>
    /// Plain forwarding property over _loadToCustom, with no extra logic on get or set.
    /// </summary>
    public bool LoadToCustom { set { _loadToCustom = value; } get { return _loadToCustom; } }
    public bool LoadToVersus = false;
    public bool AlreadyAsked = false;
    
    public bool unlockAll = false;

    public Enums.eMode mode;

    public Level level;

    public int coinsCustom = 0;
    public int coinsGoal;

    private bool _loadToCustom;

    #region PlayerPrefs

    [Space(20)]
	[Header ("Player Prefs")]
	public PlayerPreference     booster_used;

    public PlayerPreference custom_game;
    public PlayerPreference versus_game;

    public PlayerPreference finished_memory, finished_enigma;

	public PlayerPreference     opened_gift;

    public PlayerPreference stars_count;
	public PlayerPreference     code_count;
    public PlayerPreferenceBool showAsk4Rate;
    public PlayerPreference askHome;
    public PlayerPreference askGame;

    public PlayerPreferenceArrayInt       stars_prefs;
    public PlayerPreferenceArrayInt       score_prefs;

    public PlayerPreference level_unlocked;
    public PlayerPreferenceFloat          volume_sfx;
	public PlayerPreferenceFloat          volume_music;
    public PlayerPreferenceBool firstLoginPref;

    [Space(20)]
	public PlayerPreferenceTransaction    transactions;
	public PlayerPreference               Lives_count;
	public PlayerPreference               coins_count;
	public PlayerPreference               hint_count;
	public PlayerPreference               remove_slot_count;
	public PlayerPreference               remove_color_count;
	public PlayerPreference               moremove_time_count;
    public PlayerPreferenceDateTime LastLifeRequest;

    [Space(20)]
	public PlayerPreferenceDateTime       lastGift;
	public PlayerPreferenceBool firstGift;

    #region custom

    [Space(20)]
    public PlayerPreference custom_mode;
    public PlayerPreference custom_enigma_ap;
    public PlayerPreference custom_memory_visible;
    public PlayerPreference custom_to_guess;
    public PlayerPreference custom_turns;
    public PlayerPreference custom_goal;
    public PlayerPreferenceBool custom_withTry;
    public PlayerPreference custom_tryLimit;
    public PlayerPreferenceBool custom_withTime;
    public PlayerPreference custom_timeLimit;
    public PlayerPreferenceBool custom_withDupl;
    public PlayerPreferenceBool custom_withEmpty;
    public PlayerPreferenceBool custom_kidmode;
    public PlayerPreferenceArrayBool custom_colors;

    #endregion

    #region versus

    [Space(20)]
    public PlayerPreference versus_mode;
    public PlayerPreference versus_enigma_ap;
    public PlayerPreference versus_memory_visible;
    public PlayerPreference versus_to_guess;
    public PlayerPreference versus_turns;
    public PlayerPreference versus_goal;
    public PlayerPreferenceBool versus_withTry;
    public PlayerPreference versus_tryLimit;
    public PlayerPreferenceBool versus_withTime;
    public PlayerPreference versus_timeLimit;
    public PlayerPreferenceBool versus_withDupl;
    public PlayerPreferenceBool versus_withEmpty;
    public PlayerPreferenceBool versus_kidmode;
    public PlayerPreferenceArrayBool versus_colors;

    #endregion
    #endregion

    /// <summary>
    /// Returns the cached instance, or searches the loaded scenes for a Globals component when the
    /// cache is null, and caches what it finds. If no Globals exists, it returns null and searches
    /// again on the next read.
    /// </summary>
    public static Globals I
    {
        get { if (_I == null)
                _I = FindObjectOfType<Globals>();

            return _I; }
    }

    private void Awake()
    {
        // A later Globals, such as one in a scene loaded a second time, finds _I already set. It
        // removes its component and GameObject and returns before it can overwrite _I or reset
        // prefs.
        if (_I != null && _I != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }

        _I = this;
        // Keeps this instance alive across scene loads so the cached reference stays valid.
        DontDestroyOnLoad(this);

        //delete all prefs
        if (ResetPrefs)
        {
            // Runs only on the instance that passed the duplicate check above.
            PlayerPrefs.DeleteAll();
        }
    }
}
