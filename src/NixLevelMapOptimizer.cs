/*
 * Builds a vertically scrolling level-select map and keeps only its on-screen parts active.
 * InitMap stacks background prefabs in the scroll content and places a level or pack button on
 * each level point inside them. It sizes the content to the backgrounds, then collects buttons,
 * maps and mini items into lists sorted from bottom to top. On every second scroll event, four
 * sweeps walk those lists, deactivating what lies outside the visible window plus a margin and
 * activating what lies inside. The sweeps depend on that sorted order, so InitMap must run before
 * scrolling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NixLevelMapOptimizer : MonoBehaviour
{
    /// <summary>
    /// Levels fills the level points with level buttons; Packs fills them with pack buttons.
    /// </summary>
    public NixItemsForManager.enumSelectorType selectorType = NixItemsForManager.enumSelectorType.Levels;

	/// <summary>
	/// Set from outside before InitMap: the first absolute index to show and, in Levels mode, how
	/// many level buttons to create.
	/// </summary>
	[HideInInspector]
	public int levelIdxStart, maxItemsAmount;

    /// <summary>
    /// Applied in InitMap as the scroll rect's top and bottom insets.
    /// </summary>
    public int topMargin, bottomMargin;

    /// <summary>
    /// Extra margin around the visible window used by the culling sweeps; items inside it stay
    /// active.
    /// </summary>
    public int offset = 50;

    public ScrollRect scrollRect;

    public GameObject[] prefabBackground;

    public GameObject prefabLevelButton;
    public GameObject prefabPackButton;

    public List<NixLevelPackButton> packs = new List<NixLevelPackButton>();
    public List<NixLevelButton> levels = new List<NixLevelButton>();
    public List<NixLevelMapItem> mapItems = new List<NixLevelMapItem>();
    public List<NixLevelMapMiniItem> miniMapItems = new List<NixLevelMapMiniItem>();

    /// <summary>
    /// Number of backgrounds that carry buttons. InitMap also adds one empty padding background
    /// below and one above.
    /// </summary>
    public int levelPacksAmount = 10;

    /// <summary>
    /// During InitMap, counts level points visited (Levels) or pack buttons created (Packs).
    /// </summary>
    private int levelIdxCounter;

    public RectTransform rtRoot;

    public Material backgroundMaterial;

    private RectTransform thisRect;

    public Mask scrollMask;

    public Color[] backColors;

    public GameObject tmpParentOutOfHierarchy;

    /// <summary>
    /// Screen size comes from rtRoot's size. scaleFactor is set to 1 in InitMap, so positions are
    /// compared in unscaled units.
    /// </summary>
    private float ScreenHeight, ScreenWidth, scaleFactor;

    /// <summary>
    /// Counts scroll events so culling can run on every second one.
    /// </summary>
    private int ScrollRatio;
    // Use this for initialization

    void Awake()
    {
    }

    //clean up
    public void cleanUp()
    {
        // Destroys the button and map objects immediately; InitMap replaces the lists when it
        // rebuilds.
        for (int i = 0; i < this.packs.Count; i++)
        {
            UnityEngine.Object.DestroyImmediate(this.packs[i].gameObject);
        }

        for (int j = 0; j < this.levels.Count; j++)
        {
            UnityEngine.Object.DestroyImmediate(this.levels[j].gameObject);
        }

        for (int k = 0; k < this.mapItems.Count; k++)
        {
            UnityEngine.Object.DestroyImmediate(this.mapItems[k].gameObject);
        }
    }
    /// <summary>
    /// Builds the whole map. Shared LevelSetterManager state is cleared first because each level
    /// button adds to its list and count during setup.
    /// </summary>
    public void InitMap()
    {
        GamePrefs.Instance.loadLevelsPref();
        LevelSetterManager.I.levels.Clear();
        LevelSetterManager.I.level_count = 0;
        levelIdxCounter = 0;

        scaleFactor = 1;//one over canvas scaler ray

        ScreenHeight = scaleFactor * this.rtRoot.sizeDelta.y;
        ScreenWidth = scaleFactor * this.rtRoot.sizeDelta.x;

        thisRect = GetComponent<RectTransform>();

        // Content height starts at 0 and grows by each button-carrying map's height in the loop.
        thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, 0);

        // Runs from -1 to levelPacksAmount inclusive, so 10 packs give 12 backgrounds. The first
        // and last are padding without buttons.
        for (int i = -1; i < levelPacksAmount + 1; i++)
        {
            // With 3 prefabs, i = -1 gives -1 % 3 = -1, which Mathf.Abs turns into prefab 1; i =
            // 0, 1, 2, 3 then picks 0, 1, 2, 0.
            GameObject g = Instantiate(prefabBackground[Mathf.Abs(i % this.prefabBackground.Length)]);

            g.transform.SetParent(this.transform);
            // Index 0 puts the background before every button already added, so UI draw order
            // renders backgrounds beneath buttons.
            g.transform.SetSiblingIndex(0);

            g.name = "Map" + Common.int2String0000(i);

            RectTransform rt = g.GetComponent<RectTransform>();

            // Each background sits at i times its own height. With 2048-high prefabs, map -1 sits
            // at -2048, map 0 at 0 and map 1 at 2048. The stack is gap-free only when all prefabs
            // share one height.
            rt.anchoredPosition = new Vector2(0, i * g.GetComponent<RectTransform>().sizeDelta.y);
            rt.localScale = new Vector3(1, 1, 1);

            // Zero horizontal offsets put the background's left and right edges exactly on its
            // anchors.
            rt.offsetMin = new Vector2(0, rt.offsetMin.y);
            rt.offsetMax = new Vector2(0, rt.offsetMax.y);

            g.GetComponent<Image>().material = this.backgroundMaterial;

            //Init inside map items
            if (i > -1 && i < levelPacksAmount)
            {
                NixLevelMapItem nlm = g.GetComponent<NixLevelMapItem>();

                for (int j = 0; j < nlm.levelPoints.Length; j++)
                {
                    if (selectorType == NixItemsForManager.enumSelectorType.Levels)
                    {
                        // Creates buttons only while fewer than maxItemsAmount points have been
                        // used; later points stay empty.
                        if (maxItemsAmount > levelIdxCounter)
                        {
                            GameObject go = Instantiate(prefabLevelButton);
                            go.transform.SetParent(transform);
                            go.name = "Map" + Common.int2String00(i) + "LevelIdx" + Common.int2String0000(levelIdxCounter + levelIdxStart);

                            RectTransform goRT = go.GetComponent<RectTransform>();
                            goRT.localScale = new Vector3(1, 1, 1);
                            // Anchored bottom-centre, so the point's x is measured from the
                            // container's centre and y from its bottom, matching the stacked
                            // backgrounds. The -128 shifts every level button left; pack buttons
                            // get no such shift.
                            goRT.anchorMin = new Vector2(0.5f, 0);
                            goRT.anchorMax = new Vector2(0.5f, 0);
                            goRT.pivot = new Vector2(0.5f, 0.5f);

                            // The y is the map's y plus the point's y: map 2 at 4096 with a point
                            // at 300 gives 4396.
                            goRT.anchoredPosition = new Vector2(nlm.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.x - 128f,
                            g.GetComponent<RectTransform>().anchoredPosition.y + nlm.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.y);

                            go.GetComponent<NixLevelButton>().setLevel(levelIdxStart + levelIdxCounter,
                            LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).Unlocked,
                            LevelsManagerPrefab.Instance.getLevelInfo(levelIdxStart + levelIdxCounter).Stars,
                            nlm.orientation[j].pawRotation,
                            nlm.orientation[j].textPosition);
                        }
                        // Advances for every level point, even past maxItemsAmount. For example,
                        // with maxItemsAmount 25 and 3 maps of 10 points, indices levelIdxStart to
                        // +24 get buttons and the last 5 points are empty.
                        levelIdxCounter++;
                    }
                    else if (selectorType == NixItemsForManager.enumSelectorType.Packs)
                    {
                        // Pack mode stops creating buttons once levelIdxStart plus the counter
                        // reaches the pack count.
                        if (LevelsManagerPrefab.Instance.packCount > levelIdxStart + levelIdxCounter)
                        {
                            GameObject go = Instantiate(prefabPackButton);
                            go.transform.SetParent(this.transform);
                            go.name = "Map" + Common.int2String00(i) + "LevelIdx" + Common.int2String0000(levelIdxCounter);
                            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                            go.GetComponent<RectTransform>().anchoredPosition = new Vector2(nlm.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.x,
                            g.GetComponent<RectTransform>().anchoredPosition.y + nlm.levelPoints[j].GetComponent<RectTransform>().anchoredPosition.y);
                            go.GetComponent<NixLevelPackButton>().setPack(levelIdxStart + levelIdxCounter, LevelsManagerPrefab.Instance.getPackInfo(levelIdxStart + levelIdxCounter).Unlocked);

                            // Unlike Levels mode, the counter advances only when a pack button is
                            // made, so empty points do not use up pack indices.
                            levelIdxCounter++;
                        }
                    }
                }
            }
            if (i > -1 && i < levelPacksAmount)
            {
                // Only button-carrying maps add height: 10 maps of 2048 make the content 20480
                // high. The padding maps fall outside it.
                thisRect.sizeDelta = new Vector2(thisRect.sizeDelta.x, thisRect.sizeDelta.y + g.GetComponent<RectTransform>().sizeDelta.y);
            }

            // Runs on each pass of the loop. The insets come out the same every time, but the next
            // line lowers the content's top edge by 25 again on each pass, so 12 passes lower it
            // by 300.
            scrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -topMargin);
            scrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, bottomMargin);
            GetComponent<RectTransform>().offsetMax = new Vector2(0, GetComponent<RectTransform>().offsetMax.y - 25);
        }

        // Lists are rebuilt from the current children and sorted by ascending local y, bottom to
        // top. The culling sweeps rely on this order.
        packs = new List<NixLevelPackButton>(this.GetComponentsInChildren<NixLevelPackButton>());
        packs.Sort((NixLevelPackButton a, NixLevelPackButton b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));

        levels = new List<NixLevelButton>(this.GetComponentsInChildren<NixLevelButton>());
        levels.Sort((NixLevelButton a, NixLevelButton b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));

        mapItems = new List<NixLevelMapItem>(this.GetComponentsInChildren<NixLevelMapItem>());
        mapItems.Sort((NixLevelMapItem a, NixLevelMapItem b) => a.transform.localPosition.y.CompareTo(b.transform.localPosition.y));

        miniMapItems = new List<NixLevelMapMiniItem>(this.GetComponentsInChildren<NixLevelMapMiniItem>());
        // Mini items are sorted by parent y plus their own y, which places them in the same space
        // as the content's direct children.
        miniMapItems.Sort((NixLevelMapMiniItem a, NixLevelMapMiniItem b) => (a.transform.parent.localPosition.y + a.transform.localPosition.y).CompareTo(b.transform.parent.localPosition.y + b.transform.localPosition.y));

        // Culling then follows scroll changes.
        this.scrollRect.onValueChanged.AddListener(new UnityEngine.Events.UnityAction<Vector2>(this.OnScroll));

        // Normalized position 0 shows the bottom of the map, where the lowest level indices are
        // placed.
        scrollRect.verticalNormalizedPosition = 0;

        // Runs a culling pass now so visibility matches the start position. On a fresh counter
        // this is event 1, which is odd, so the sweeps run.
        OnScroll(new Vector2(0, 0));
		
		//Level setter
		LevelSetterManager.I.Set();
    }

    void Start()
	{

    }

    /// <summary>
    /// Culling runs only on odd counts, halving the work during a scroll: events 1, 3 and 5 run the
    /// four sweeps, while 2, 4 and 6 do nothing. The sweeps read the content's position directly.
    /// </summary>
    void OnScroll(Vector2 arg0)
    {
        ScrollRatio++;

        if (ScrollRatio % 2 == 1)
        {
            OnScrollLevelButtons(arg0);
            OnScrollLevelPackButtons(arg0);

            OnScrollLevelMaps(arg0);
            OnScrollLevelMapItems(arg0);
        }
    }
    /// <summary>
    /// Walks the bottom-to-top list in three states. State 0 hides items below the window. State 1
    /// shows items up to the window's top. State 2 hides everything after that. Each item is
    /// visited once, apart from the re-test at each state change.
    /// </summary>
    void OnScrollLevelButtons(Vector2 arg0)
    {
        int first_show_index = 0;

        for (int i = 0; i < levels.Count; i++)
        {
            NixLevelButton s = levels[i];

            switch (first_show_index)
            {
                case 0:
                    // Content moves down as the view scrolls up, so -content y is the view's
                    // bottom in map space. With content y = -1000 and offset 50, items below 900
                    // are hidden.
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y - offset * 2
                    )
                    {
                        if (s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(false);
                        }
                        else
                        {
                            s.gameObject.transform.hasChanged = false;
                        }
                    }
                    else
                    {
                        // The first item not below the window switches to the show state, and i--
                        // re-tests that same item there.
                        first_show_index++;
                        i--;
                    }
                    break;
                case 1:
                    // Upper bound is view bottom plus screen height plus offset: 1000 + 1920 + 50
                    // = 2970 for a 1920-high screen.
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y + ScreenHeight + offset
                    )
                    {
                        if (!s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(true);
                        }
                        else
                        {
                            s.gameObject.transform.hasChanged = false;
                        }
                    }
                    else
                    {
                        // The first item above the window switches to the hide-rest state and is
                        // re-tested there, so it is hidden too.
                        first_show_index++;
                        i--;
                    }
                    break;
                // Since the list is sorted, everything after the first item above the window is
                // also above it, so the rest is hidden without a test.
                default:
                    if (s.gameObject.activeSelf)
                    {
                        s.gameObject.SetActive(false);
                    }
                    else
                    {
                        s.gameObject.transform.hasChanged = false;
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Same three-state sweep and bounds as the level buttons, applied to pack buttons.
    /// </summary>
    void OnScrollLevelPackButtons(Vector2 arg0)
    {
        int first_show_index = 0;

        for (int i = 0; i < packs.Count; i++)
        {
            NixLevelPackButton s = packs[i];

            switch (first_show_index)
            {
                case 0:
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y - offset * 2
                    )
                    {
                        if (s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(false);
                        }
                        else
                        {
                            s.gameObject.transform.hasChanged = false;
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                case 1:
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y + ScreenHeight + offset
                    )
                    {
                        if (!s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(true);
                        }
                        else
                        {
                            s.gameObject.transform.hasChanged = false;
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                default:
                    if (s.gameObject.activeSelf)
                    {
                        s.gameObject.SetActive(false);
                    }
                    else
                    {
                        s.gameObject.transform.hasChanged = false;
                    }
                    break;
            }
        }
    }
    void OnScrollLevelMaps(Vector2 arg0)
    {
        int first_show_index = 0;

        for (int i = 0; i < mapItems.Count; i++)
        {
            NixLevelMapItem s = mapItems[i];
            // Marks each map's material dirty on every pass, whether the map is visible or not.
            s.gameObject.GetComponent<Image>().SetMaterialDirty();

            switch (first_show_index)
            {
                case 0:
                    // The map's height is subtracted so a map stays active while it can still
                    // reach into view. With height 2048 and the view bottom at 1000, maps down to
                    // y = 1000 - 2048 - 100 = -1148 remain shown.
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y - s.height * scaleFactor - offset * 2
                    )
                    {
                        if (s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                case 1:
                    if (s.transform.localPosition.y * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y + ScreenHeight + offset
                    )
                    {
                        if (!s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                default:
                    if (s.gameObject.activeSelf)
                    {
                        s.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Same sweep for mini items, but hidden or shown items keep their transform change flags.
    /// </summary>
    void OnScrollLevelMapItems(Vector2 arg0)
    {
        int first_show_index = 0;

        for (int i = 0; i < miniMapItems.Count; i++)
        {
            NixLevelMapMiniItem s = miniMapItems[i];

            switch (first_show_index)
            {
                case 0:
                    // Parent y plus own y gives the item's position in content space; the bounds
                    // match the button sweep.
                    if ((s.transform.parent.localPosition.y
                        + s.transform.localPosition.y) * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y - offset * 2
                    )
                    {
                        if (s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                case 1:
                    if ((s.transform.parent.localPosition.y
                        + s.transform.localPosition.y) * scaleFactor
                        <
                        -scrollRect.content.transform.localPosition.y + ScreenHeight + offset
                    )
                    {
                        if (!s.gameObject.activeSelf)
                        {
                            s.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        first_show_index++;
                        i--;
                    }
                    break;
                default:
                    if (s.gameObject.activeSelf)
                    {
                        s.gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
