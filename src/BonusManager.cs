using UnityEngine;

/// <summary>
/// Kept singleton (Loading scene) for the player's items: lives, coins and boosters, each counted
/// in a PlayerPrefs counter.
/// </summary>
public class BonusManager : MonoBehaviour
{
    public enum enumBonusType { KidMode, Hint, RemoveSlot, RemoveColor, Coins, Lives, MoreMoveTime }

    // Price in coins, by enumBonusType; coins and lives come from videos, not coins.
    static readonly int[] prices = { 100, 10, 25, 20, 0, 0, 15 };

    // Kid mode has no Globals counter of its own.
    static readonly PlayerPreference kidmode = new PlayerPreference { key = "kidmode_count" };

    public int maxLives = 5;

    private static BonusManager _instance;
    public static BonusManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<BonusManager>();
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // id: an item's id, or its enumBonusType name in lower case (as the shop's buy button gives it).
    static PlayerPreference Counter(string id)
    {
        switch (id)
        {
            case "lives": return Globals.I.Lives_count;
            case "coins": return Globals.I.coins_count;
            case "hint": return Globals.I.hint_count;
            case "removeslot": return Globals.I.remove_slot_count;
            case "removecolor": return Globals.I.remove_color_count;
            case "moretime/tries":
            case "moremovetime": return Globals.I.moremove_time_count;
            case "kidmode": return kidmode;
            default: throw new System.ArgumentException("Unknown item " + id);
        }
    }

    public static int GetItemBalance(string id)
    {
        return Counter(id).val;
    }

    public static void GiveItem(string id, int n)
    {
        Counter(id).val += n;
    }

    public static void TakeItem(string id, int n)
    {
        PlayerPreference counter = Counter(id);
        counter.val = Mathf.Max(0, counter.val - n);
    }

    public static string GetBonusStringName(enumBonusType type)
    {
        return TextManager.translate["res_bonus_" + type.ToString().ToLower()];
    }

    public static int GetBonusPrice(enumBonusType type)
    {
        return prices[(int)type];
    }
}
