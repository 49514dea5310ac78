/*
 * Drives one shop buy button: setMe stores the purchase kind, the bonus and the label, and OnClick
 * acts on them later, so setMe must run first. Video buttons ask for a life video or, when
 * GlobalManager allows a coin video and ads are ready, show one that grants one coin on
 * completion. Other buttons charge the bonus price in coins and add one of that bonus.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A shop item's buy button: OnClick buys one of the item with coins, or for Video gets a free
/// coin or life through a video.
/// </summary>
public class ButtonBuyItemShop : MonoBehaviour
{
    public enum enumBuyType { Coins, RemoveSlot, RemoveColors, Video }

    public Text label;

    enumBuyType buyType;
    BonusManager.enumBonusType bonusType;

    public void setMe(enumBuyType type, BonusManager.enumBonusType bonus, string text)
    {
        buyType = type;
        bonusType = bonus;
        label.text = text;
    }

    public void OnClick()
    {
        if (buyType == enumBuyType.Video)
        {
            if (bonusType == BonusManager.enumBonusType.Lives)
                UnityAdsManager.I.AskVideoForLife();
            else if (GlobalManager.Instance.canBuyCoinVideoAdsLastDay() && UnityAdsManager.I.isUnityAdsReady())
                UnityAdsManager.I.ShowVideo(() =>
                {
                    GlobalManager.Instance.watchBuyCoinVideoAdsLastDay();
                    BonusManager.GiveItem("coins", 1);
                }, null);
            else
                SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
            return;
        }

        int price = BonusManager.GetBonusPrice(bonusType);
        // The check must come first because TakeItem clamps at zero, so without it a player short
        // of coins would still get the item.
        if (BonusManager.GetItemBalance("coins") < price)
        {
            SoundEventManager.I.Play(AudioCollection.I.sfx_menu_wrong);
            return;
        }
        BonusManager.TakeItem("coins", price);
        // The lowered enum name is the counter id. With 30 coins, RemoveSlot costs 25, leaves 5
        // coins and adds one to "removeslot".
        BonusManager.GiveItem(bonusType.ToString().ToLower(), 1);
        SoundEventManager.I.Play(AudioCollection.I.sfx_menu_booster);
    }
}
