/*
 * Fills one shop list entry for the bonus set in bonusType. The label comes from BonusManager, the
 * sprite is looked up in images by a fixed key, and the buy button and item counter are set up for
 * that bonus. Init does all the work and runs from Start, from every OnEnable and through Refresh.
 * RefreshAll reapplies it to every active entry in the scene, so prices and translated text are
 * read again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopItemForList : MonoBehaviour {

    public Image BonusItemImage;
    public ButtonBuyItemShop buttonBuyItemShop;

    /// <summary>
    /// Entries are matched by bonusName against the fixed keys in Init, such as "hint" or
    /// "moretime/tries". If no entry matches, Find returns null and reading img throws.
    /// </summary>
    public List<BonusImage> images = new List<BonusImage>();

    [System.Serializable]
    public class BonusImage
    {
        public string bonusName;
        public Sprite img;
    }

    public Text text;

    public ItemCounter itemCounter;

    public BonusManager.enumBonusType bonusType;

	/// <summary>
	/// On first activation Unity calls OnEnable before Start, so Init runs twice then.
	/// </summary>
	void Start () 
	{
        Init();
	}
	
	void Update () 
	{
	
	}

    public void OnEnable()
    {
        Init(); 
    }

    public void Init()
    {
        // The label is set before the switch, so a bonus type with no case still gets its label,
        // while sprite, button and counter keep their earlier values.
        text.text = BonusManager.GetBonusStringName(bonusType);

        switch (bonusType)
        {
            case BonusManager.enumBonusType.KidMode:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "kidmode").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.Coins, bonusType, BonusManager.GetBonusPrice(bonusType).ToString());
                    itemCounter.itemID = "kidmode";
                    break;
                }
            case BonusManager.enumBonusType.Hint:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "hint").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.Coins, bonusType, BonusManager.GetBonusPrice(bonusType).ToString());
                    itemCounter.itemID = "hint";
                    break;
                }
            case BonusManager.enumBonusType.RemoveSlot:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "removeslot").img;
                    // RemoveSlot and RemoveColor get their own buy types but still show their
                    // price as text.
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.RemoveSlot, bonusType, BonusManager.GetBonusPrice(bonusType).ToString());
                    itemCounter.itemID = "removeslot";
                    break;
                }
            case BonusManager.enumBonusType.RemoveColor:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "removecolor").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.RemoveColors, bonusType, BonusManager.GetBonusPrice(bonusType).ToString());
                    itemCounter.itemID = "removecolor";
                    break;
                }
            // Coins and Lives are offered through a video and show the translated free label
            // instead of a price.
            case BonusManager.enumBonusType.Coins:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "coins").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.Video, bonusType, TextManager.translate["res_free"]);
                    itemCounter.itemID = "coins";
                    break;
                }
            case BonusManager.enumBonusType.Lives:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "lives").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.Video, bonusType, TextManager.translate["res_free"]);
                    itemCounter.itemID = "lives";
                    break;
                }
            case BonusManager.enumBonusType.MoreMoveTime:
                {
                    BonusItemImage.sprite = images.Find(x => x.bonusName == "moretime/tries").img;
                    buttonBuyItemShop.setMe(ButtonBuyItemShop.enumBuyType.Coins, bonusType, BonusManager.GetBonusPrice(bonusType).ToString());
                    itemCounter.itemID = "moretime/tries";
                    break;
                }
        }
    }

    public void Refresh()
    {
        Init();
    }

    public static void RefreshAll()
    {
        // FindObjectsOfType skips inactive objects; those run Init through OnEnable when they are
        // shown again.
        foreach (ShopItemForList item in FindObjectsOfType<ShopItemForList>())
        {
            item.Refresh();
        }
    }
	
}
