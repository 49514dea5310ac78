using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the balance of item itemID in this object's Text.
/// </summary>
[RequireComponent(typeof(Text))]
public class ItemCounter : MonoBehaviour
{
    public string itemID;

    void Update()
    {
        GetComponent<Text>().text = BonusManager.GetItemBalance(itemID).ToString();
    }
}
