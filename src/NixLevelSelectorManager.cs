using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Home scene's level map: the map it builds, its scroll view, the star total label and the
/// setups of the level packs.
/// </summary>
public class NixLevelSelectorManager : MonoBehaviour
{
    public static NixLevelSelectorManager Instance;

    public NixLevelMapOptimizer map;
    public ScrollRect scrollRect;
    public Text label;
    public NixItemsForManager[] levelSetups;

    void Awake()
    {
        Instance = this;
        map.levelIdxStart = 0;
        map.maxItemsAmount = LevelsManagerPrefab.Instance.levelCount;
    }

    public void UpdateLabel()
    {
        label.text = Globals.I.stars_count.val.ToString();
    }

    /// <summary>
    /// Rebuilds the map with that setup, from the pack's first level.
    /// </summary>
    public void showLevelPack(NixItemsForManager setup, int index)
    {
        int perPack = LevelsManagerPrefab.Instance.levelCount / LevelsManagerPrefab.Instance.packCount;
        map.cleanUp();
        map.selectorType = setup.selectorType;
        map.prefabBackground = setup.prefabBackgrounds;
        map.backgroundMaterial = setup.backgroundMaterial;
        map.backColors = setup.backColors;
        map.levelPacksAmount = setup.packAmount;
        map.topMargin = setup.topMargin;
        map.bottomMargin = setup.bottomMargin;
        map.levelIdxStart = index * perPack;
        map.maxItemsAmount = perPack;
        map.InitMap();
    }
}
