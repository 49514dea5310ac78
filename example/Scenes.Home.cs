/*
 * Builds the Home scene in code. The root pnl_ui holds HomeScript and back-key handling, the
 * level-map backdrop, and one inactive slide-in panel for each menu. Each button is wired by
 * listener to a HomeScript, ModeScript, CustomSettings or Ask4RateScript method. EnableEvent
 * provides calls that run after each enable: the play-services refresh, the story panel's SetLevel
 * and the custom screens' SetInit. The map's prefabs are built once into static fields and reused
 * by later loads. CustomScreen composes the custom-game and versus settings from Setting, Limit
 * and Stepper, and Shop makes one item per bonus type.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEditor.Events;

/// <summary>
/// Stands in for the animation events of the editor's panel animations (the launcher's set-up, the custom
/// screens' end of set-up, the story map's scroll): runs `calls` `delay` seconds after each enable.
/// </summary>
public class EnableEvent : MonoBehaviour
{
    /// <summary>
    /// At 0 or less there is no wait: the coroutine runs straight through, so the calls fire inside
    /// OnEnable itself.
    /// </summary>
    public float delay;
    public UnityEvent calls = new UnityEvent();

    /// <summary>
    /// Each enable starts a fresh coroutine. If the object is deactivated before the delay ends,
    /// Unity stops that coroutine and its calls never fire.
    /// </summary>
    void OnEnable() { StartCoroutine(Run()); }

    IEnumerator Run()
    {
        if (delay > 0) yield return new WaitForSeconds(delay);
        calls.Invoke();
    }
}

public static partial class Scenes
{
    /// <summary>The home menu: home, mode (story map, custom, versus, shop, launcher), settings, play
    /// services, quit and ask-for-rate panels. HomeScript.Start picks the panel to show.</summary>
    static void Home()
    {
        CameraAndEvents();
        var ui = Go("pnl_ui");
        // 720×1280, the same size LevelMap gives the map view, so the backdrop fills the root.
        RT(ui).sizeDelta = new Vector2(720, 1280);
        ui.AddComponent<UI>();
        var home = ui.AddComponent<HomeScript>();
        // The back key and every Back button share the same handler, home.Back.
        ui.AddComponent<BackButton>().vnt.AddListener(home.Back);
        home.adsprite = Add<AdsSprite>(ui, "AdsBanner");
        // A null parent makes this a scene root, outside pnl_ui.
        var aotd = Add<AppOfTheDayU5>(null, "AppOfTheDayU5");
        aotd.items.Add(new AppOfTheDayItem("icn_puzzle", "com.example.puzzle", "Puzzle", "1001", 3));
        aotd.items.Add(new AppOfTheDayItem("icn_words", "com.example.words", "Words", "1002", 1));
        home.FacebookAchievement = "ach_facebook";
        home.MoreGamesAchievement = "ach_moregames";
        home.ShareAchievement = "ach_share";
        home.NewsLetterAchievement = "ach_newsletter";
        // The map is built before any panel, so it is pnl_ui's first child. The returned selector
        // is kept to receive the story panel's "Stars" label further down.
        var sel = LevelMap(ui);

        // Home
        var hp = Panel(ui, "HomeUI");
        home.HomeUI = hp;
        // These lambdas read home.ModeUI, SettingsUI and PlayServicesUI when clicked, not when
        // created, so those fields can be assigned later in this method.
        Btn(hp, "Play", () => home.GoTo(home.ModeUI), "PLAY");
        Btn(hp, "Settings", () => home.GoTo(home.SettingsUI));
        Btn(hp, "PlayServices", () => home.GoTo(home.PlayServicesUI));
        Btn(hp, "MoreGames", home.MoreGames);
        Btn(hp, "OtherGames", home.OtherGames);
        Btn(hp, "Facebook", home.ShowFacebook);
        Btn(hp, "Share", home.Share);
        Btn(hp, "AppOfTheDay", home.AppOfTheDay);
        Add<Image>(hp, "Cat").gameObject.AddComponent<CatMeowHome>();
        // The button starts with no listener. GiftScript goes onto the same object and its
        // OpenGift is added as the click handler right after.
        var gb = Btn(hp, "Gift", null);
        var gift = gb.gameObject.AddComponent<GiftScript>();
        gb.onClick.AddListener(gift.OpenGift);
        gift.txtTimer = Label(gb.gameObject, "GiftTimer");
        gift.icn = Go("GiftReady", gb.gameObject);
        gift.coin = Spr("coin");

        // Settings
        var sp = Panel(ui, "SettingsUI");
        home.SettingsUI = sp;
        Btn(sp, "Back", home.Back);
        // Both sliders start from their preference's current value and write changes back to it.
        VolumeSlider(sp, "Music", Globals.I.volume_music, home);
        VolumeSlider(sp, "Sfx", Globals.I.volume_sfx, home);
        Btn(sp, "Newsletter", home.NewsLetter);
        Btn(sp, "Privacy", home.DisplayPolicies);
        var ver = Label(sp, "Version");
        ver.gameObject.AddComponent<VersionNumber>();
        ver.gameObject.AddComponent<BetaUnlocker>();

        // Play services: the fader (the first transition's toDisable) keeps a CanvasGroup
        var ps = Panel(ui, "PlayServicesUI");
        home.PlayServicesUI = ps;
        var fader = Go("Fader", ps);
        fader.AddComponent<Image>();
        fader.AddComponent<CanvasGroup>();
        // anim[0] is the single transition PanOf added inside Panel.
        ps.GetComponent<Pan>().anim[0].toDisable = fader;
        Btn(ps, "Back", home.Back);
        home.spConnected = Spr("gpgs_on");
        home.spNotConnected = Spr("gpgs_off");
        home.spIos = Spr("gamecenter");
        home.icnGameCenter = Add<Image>(ps, "ServicesIcon");
        // The label is read from TextManager.translate once, at build time, and shown upper-cased.
        home.btnConnexion = Btn(ps, "Connect", home.ConnectButton, TextManager.translate["res_google_connect"].ToUpper());
        home.btnAchievement = Btn(ps, "Achievements", home.ShowAchievs);
        home.btnLeaderboard = Btn(ps, "Leaderboards", home.ShowLeaderboards);
        // Achievements and Leaderboards start hidden. UpdateGPGS runs with no delay each time this
        // panel is enabled.
        home.btnAchievement.gameObject.SetActive(false);
        home.btnLeaderboard.gameObject.SetActive(false);
        OnEnabled(ps, 0, home.UpdateGPGS);

        // Quit
        var qp = Panel(ui, "QuitUI");
        home.QuitUI = qp;
        Btn(qp, "Quit", home.Quit, "QUIT");
        Btn(qp, "Back", home.Back);

        // VideoUI is an empty, inactive object with no components.
        home.VideoUI = Go("VideoUI", ui, false);

        // Ask for rate
        var ar = Go("Ask4Rate", ui, false);
        home.Ask4Rate = ar;
        var rate = ar.AddComponent<Ask4RateScript>();
        rate.animPanel = ar;
        rate.AskText = Label(ar, "AskText", TextManager.translate["res_ask4rate"]);
        // The toggle's new value is ignored: any change calls NeverAgainClicked.
        rate.never = Tgl(ar, "Never", false, b => rate.NeverAgainClicked());
        Btn(ar, "RateYes", rate.YesClicked);
        Btn(ar, "RateNo", rate.Close);

        // Mode menu
        var mp = Panel(ui, "ModeUI");
        home.ModeUI = mp;
        // ModeScript sits on the mode panel and is shared with HomeScript through home.ms.
        var ms = mp.AddComponent<ModeScript>();
        home.ms = ms;
        Btn(mp, "Back", home.Back);
        var bar = Go("Bar", mp);
        Label(bar, "Coins").gameObject.AddComponent<ItemCounter>().itemID = "coins";
        Label(bar, "Lives").gameObject.AddComponent<ItemCounter>().itemID = "lives";
        // MoreLives is created here. Its GameObject is handed to TimerLife, and its click opens
        // the shop, like the Shop button.
        Label(bar, "LifeTimer").gameObject.AddComponent<TimerLife>().button = Btn(bar, "MoreLives", ms.GoToShop).gameObject;
        Btn(bar, "Shop", ms.GoToShop);
        ms.ButtonUI = Go("ButtonUI", mp);
        Btn(ms.ButtonUI, "Story", ms.GoToStory);
        Btn(ms.ButtonUI, "Custom", ms.GoToCustom);
        Btn(ms.ButtonUI, "Versus", ms.GoToVersus);
        ms.StoryUI = Panel(mp, "StoryUI");
        // SetLevel runs 0.1 s after each enable of the story panel.
        OnEnabled(ms.StoryUI, 0.1f, ms.SetLevel);
        ms.StoryOverlay = Go("StoryOverlay", mp, false);
        // The label lives on the story panel but is stored on the level-map selector built above.
        sel.label = Label(ms.StoryUI, "Stars", "0");
        sel.label.gameObject.AddComponent<TextIncrementAnim>();
        // Custom and versus share one builder; the bool switches between the price label and the
        // two player names.
        ms.FreeUI = CustomScreen(mp, "FreeUI", false).gameObject;
        ms.VersusUI = CustomScreen(mp, "VersusUI", true).gameObject;
        // The launcher is created inactive under ModeUI, and its shop button goes to
        // ModeScript.GoToShop.
        home.LauncherUI = Launcher(mp, ms.GoToShop).gameObject;
        ms.ShopUI = Shop(mp);
        // Shop builds an active object, so it is deactivated here. Its Pan slides to the right
        // instead of PanOf's default bottom.
        ms.ShopUI.SetActive(false);
        PanOf(ms.ShopUI, Pan.Transition.MoveToRight);
    }

    static RectTransform RT(GameObject go) { return (RectTransform)go.transform; }

    /// <summary>An inactive panel that slides in from the bottom.</summary>
    static GameObject Panel(GameObject parent, string name)
    {
        // Created inactive, so nothing shows until code enables it. PanOf gives it a MoveToBottom
        // transition of 0.3 s.
        var go = Go(name, parent, false);
        PanOf(go);
        return go;
    }

    static void OnEnabled(GameObject go, float delay, UnityAction call)
    {
        // Each call adds another EnableEvent component, so two calls on one object give two
        // independent timers.
        var e = go.AddComponent<EnableEvent>();
        e.delay = delay;
        e.calls.AddListener(call);
    }

    static void VolumeSlider(GameObject parent, string name, PlayerPreferenceFloat pref, HomeScript home)
    {
        var s = Add<Slider>(parent, name);
        s.gameObject.AddComponent<SliderSound>();
        // The value is set before the listener is added, so this first assignment neither writes
        // the preference nor calls SoundSlider.
        s.value = pref.val;
        s.onValueChanged.AddListener(v => { pref.val = v; home.SoundSlider(); });
    }

    /// <summary>The level map, the backdrop the menu panels cover (it is built on the cloud sync right after
    /// the Starts, so it must be active then): NixLevelSelectorManager, the scroll view, the clouds.</summary>
    static NixLevelSelectorManager LevelMap(GameObject root)
    {
        var view = Go("LevelMap", root);
        var sel = view.AddComponent<NixLevelSelectorManager>();
        RT(view).sizeDelta = new Vector2(720, 1280);
        // A bottom-centre pivot makes the view grow upward from its bottom edge.
        RT(view).pivot = new Vector2(0.5f, 0);
        var sr = view.AddComponent<ScrollRect>();
        var scrollbar = Go("Scrollbar", view);
        var crank = scrollbar.AddComponent<Animator>();
        scrollbar.AddComponent<ScrollbarBehavior>().crank = crank;
        var sb = view.AddComponent<ScrollBehavior>();
        sb.crank = crank;
        sb.scrollbar = scrollbar;
        var map = Add<NixLevelMapOptimizer>(view, "Map");
        // The map rect is the ScrollRect's content. Anchors (0,0)–(1,0) stretch it across the full
        // width along the bottom edge, and the bottom pivot makes its height extend upward.
        sr.content = RT(map.gameObject);
        RT(map.gameObject).pivot = new Vector2(0.5f, 0);
        RT(map.gameObject).anchorMin = new Vector2(0, 0);
        RT(map.gameObject).anchorMax = new Vector2(1, 0);
        map.scrollRect = sr;
        // The Mask on the view clips the map to the 720×1280 window.
        map.scrollMask = view.AddComponent<Mask>();
        map.rtRoot = RT(root);
        // The map's levelPacksAmount of 10 and the setup's packAmount of 10 further down hold the
        // same value.
        map.levelPacksAmount = 10;
        map.backgroundMaterial = Mat("map_bg");
        map.backColors = new[] { new Color(0.55f, 0.8f, 0.4f), new Color(0.95f, 0.8f, 0.5f) };

        // Only mapBg is checked, and MapPrefabs fills all four prefab fields in one call. The
        // first Home load builds them, and later loads reuse them.
        if (mapBg == null) MapPrefabs();
        map.prefabBackground = new[] { mapBg };
        map.prefabLevelButton = levelButton;
        map.prefabPackButton = packButton;

        // the cloud layer drifts against the scroll
        var clouds = Add<NixLevelMapCloud>(view, "Clouds");
        RT(clouds.gameObject).sizeDelta = new Vector2(720, 400);
        // moveMe is called with the new scroll position on every scroll change.
        sr.onValueChanged.AddListener(clouds.moveMe);

        sel.map = map;
        sel.scrollRect = sr;
        var setup = new NixItemsForManager();
        // The setup reuses the map's background prefabs, material and colours, so the selector and
        // the map start from one set.
        setup.prefabBackgrounds = map.prefabBackground;
        setup.prefabCloud = new[] { cloudItem };
        setup.backgroundMaterial = map.backgroundMaterial;
        setup.cloudMaterial = Mat("map_cloud");
        setup.backColors = map.backColors;
        setup.cloudColors = new[] { Color.white };
        setup.packAmount = 10;
        sel.levelSetups = new[] { setup };
        return sel;
    }

    /// <summary>
    /// Static fields outlive scene loads; they hold the marked prefab objects between loads.
    /// </summary>
    static GameObject mapBg, levelButton, packButton, cloudItem;

    /// <summary>The map's prefabs (assets: built once, kept across loads): a background segment of 10 level
    /// points, the level button, the pack button and a cloud.</summary>
    static void MapPrefabs()
    {
        // a map segment: 10 points, each with its paw rotation and number position
        var bg = Go("MapBg");
        bg.AddComponent<Image>();
        // A segment is 720×1200. Its 10 points span y 60 to 1095, inside that height.
        RT(bg).sizeDelta = new Vector2(720, 1200);
        var item = bg.AddComponent<NixLevelMapItem>();
        item.levelPoints = new GameObject[10];
        item.orientation = new LevelMapItemOrientation[10];
        for (int j = 0; j < 10; j++)
        {
            var p = Go("Point" + j, bg);
            // Points alternate columns, even j at x 240 and odd j at x 400, and climb 115 per
            // step. For example, j = 9 sits at (400, 60 + 9·115 = 1095).
            RT(p).anchoredPosition = new Vector2(j % 2 == 0 ? 240 : 400, 60 + j * 115);
            var paw = Go("Paw", p);
            // Paws tilt −20° on even points and +20° on odd ones, following the zigzag.
            paw.transform.localRotation = Quaternion.Euler(0, 0, j % 2 == 0 ? -20 : 20);
            var textPos = Go("TextPos", p);
            // The number's anchor sits 40 units above each point.
            textPos.transform.localPosition = new Vector3(0, 40, 0);
            item.levelPoints[j] = p;
            item.orientation[j] = new LevelMapItemOrientation { pawRotation = paw.transform, textPosition = textPos.transform };
        }
        Add<Image>(bg, "Tree").gameObject.AddComponent<NixLevelMapMiniItem>();
        // MarkPrefab is called only after the whole tree is built; the assignment inside the call
        // also fills mapBg.
        Host.MarkPrefab(mapBg = bg);

        // the level button: its number, three stars, the paw, the current-level marker
        var lb = Go("LevelButton");
        var nlb = lb.AddComponent<NixLevelButton>();
        nlb.BackButton = lb.AddComponent<Image>();
        // This is a persistent listener, not a runtime one. Persistent listeners are kept when
        // Unity instantiates copies of an object, runtime listeners are not, so every level button
        // cloned from this prefab keeps its OnClick.
        UnityEventTools.AddPersistentListener(lb.AddComponent<Button>().onClick, nlb.OnClick);
        nlb.textButton = Label(lb, "Number");
        nlb.Star1Button = Add<Image>(lb, "Star1");
        nlb.Star2Button = Add<Image>(lb, "Star2");
        nlb.Star3Button = Add<Image>(lb, "Star3");
        nlb.StarFull = Spr("star_full");
        nlb.StarEmpty = Spr("star_empty");
        nlb.BackOn = Spr("level_on");
        nlb.BackOff = Spr("level_off");
        // "Current" starts inactive and is stored as the button's scaler.
        nlb.scaler = Go("Current", lb, false);
        var ls = lb.AddComponent<LevelSetter>();
        ls.paw = Add<Image>(lb, "Paw");
        // LevelSetter's title and the button's text are the same "Number" label.
        ls.txt_title = nlb.textButton;
        Host.MarkPrefab(levelButton = lb);

        var pb = Go("PackButton");
        var npb = pb.AddComponent<NixLevelPackButton>();
        npb.BackButton = pb.AddComponent<Image>();
        UnityEventTools.AddPersistentListener(pb.AddComponent<Button>().onClick, npb.OnClick);
        npb.textButton = Label(pb, "Number");
        npb.BackOn = Spr("pack_on");
        npb.BackOff = Spr("pack_off");
        Host.MarkPrefab(packButton = pb);

        var cloud = Go("CloudItem");
        cloud.AddComponent<Image>();
        RT(cloud).sizeDelta = new Vector2(720, 400);
        // The cloud prefab has an empty point array: it carries no level points.
        cloud.AddComponent<NixLevelCloudItem>().levelPoints = new GameObject[0];
        Host.MarkPrefab(cloudItem = cloud);
    }

    /// <summary>The custom game screen, or (versus) the two-player settings: setting buttons that each show
    /// their panel, colours, steppers, time and tries limits, the difficulty toggles, the price, launch.</summary>
    static CustomSettings CustomScreen(GameObject parent, string name, bool versus)
    {
        // SetInit runs 0.1 s after each time the screen opens.
        var go = Panel(parent, name);
        var cs = go.AddComponent<CustomSettings>();
        OnEnabled(go, 0.1f, cs.SetInit);
        cs.VersusScreen = versus;
        cs.btn_on = Spr("btn_on");
        cs.btn_off = Spr("btn_off");
        cs.btn_min_on = Spr("btn_min_on");
        cs.btn_min_off = Spr("btn_min_off");
        cs.btn_max_on = Spr("btn_max_on");
        cs.btn_max_off = Spr("btn_max_off");
        cs.txt_title = Label(go, "Title");
        // Only the custom screen has a price label; versus shows player names 1 and 2 instead.
        if (!versus)
            cs.txt_coins = Label(go, "Price", "0");
        else
        {
            Label(go, "Player1").gameObject.AddComponent<PlayerName>().i = 1;
            Label(go, "Player2").gameObject.AddComponent<PlayerName>().i = 2;
        }

        var settings = Go("SettingsBar", go);
        var s = new ButtonCustomSettings[8];
        var panels = new GameObject[8];
        // names, s and panels share one index. Button i shows panels[i], and SelectButton receives
        // i.
        string[] names = { "Colors", "PlayedTries", "VisibleLines", "ToGuess", "Goal", "TimeLimit", "TriesLimit", "Difficulty" };
        for (int i = 0; i < 8; i++)
        {
            // b is a copy made on each pass, so each lambda calls SelectButton with its own index,
            // not the loop's final value.
            int b = i;
            panels[i] = Go(names[i] + "Panel", go, false);
            s[i] = Setting(settings, names[i], () => cs.SelectButton(b), panels[i]);
        }
        s[1].bgImage.gameObject.SetActive(false);   // Enigma's and Memory's settings, shown by their mode
        s[2].bgImage.gameObject.SetActive(false);
        cs.Btn_Colors = s[0];
        cs.Btn_PlayedTries = s[1];
        cs.Btn_VisibleLines = s[2];
        cs.Btn_ToGuess = s[3];
        cs.Btn_Goal = s[4];
        cs.Btn_TimeLimit = s[5];
        cs.Btn_TriesLimit = s[6];
        cs.Btn_Difficulty = s[7];

        if (!versus)
        {
            cs.ButtonBar = Go("ModeBar", go);
            // The modes are 0 Classic, 1 Enigma and 2 Memory. Enigma's and Memory's buttons
            // activate the PlayedTries and VisibleLines settings hidden just above.
            cs.Btn_Classique = Setting(cs.ButtonBar, "Classic", () => cs.SetMode(0));
            cs.Btn_Enigma = Setting(cs.ButtonBar, "Enigma", () => cs.SetMode(1), s[1].bgImage.gameObject);
            cs.Btn_Memory = Setting(cs.ButtonBar, "Memory", () => cs.SetMode(2), s[2].bgImage.gameObject);
        }

        cs.colorsButton = new ButtonCustomColor[8];
        for (int i = 0; i < 8; i++)
        {
            // Colours are cast from 1 to 8, so each button is named "Color" plus its enum name,
            // and value 0 never gets a palette button.
            int c = i + 1;
            var cb = Btn(panels[0], "Color" + (Enums.eColor)c, () => cs.SetColor(c));
            // Each colour button fades from grey through TweenColor.
            cb.gameObject.AddComponent<TweenColor>().from = new Color(0.6f, 0.6f, 0.6f);
            // The "on" check mark starts hidden, one per colour.
            var check = Label(cb.gameObject, "Check", "on").gameObject;
            check.SetActive(false);
            check.AddComponent<TweenScale>();
            cs.colorsButton[i] = new ButtonCustomColor { bg = cb.GetComponent<Image>(), check = check };
        }
        cs.ColorAlert = Go("ColorAlert", panels[0], false);
        Label(cs.ColorAlert, "Text", "3 colors at least");

        Button plus, minus;
        // plus and minus are overwritten by each Stepper call, so their images are taken right
        // after each call.
        cs.Txt_PlayedTries = Stepper(panels[1], "PlayedTries", cs.AddPlayedTries, 1, out plus, out minus);
        cs.Plus_PlayedTries = plus.GetComponent<Image>();
        cs.Minus_PlayedTries = minus.GetComponent<Image>();
        cs.Txt_visibleLines = Stepper(panels[2], "VisibleLines", cs.AddVisibleLines, 1, out plus, out minus);
        cs.Plus_VisibleLines = plus.GetComponent<Image>();
        cs.Minus_VisibleLines = minus.GetComponent<Image>();
        cs.Txt_ToGuess = Stepper(panels[3], "ToGuess", cs.AddToGuess, 1, out plus, out minus);
        cs.Plus_ToGuess = plus.GetComponent<Image>();
        cs.Minus_ToGuess = minus.GetComponent<Image>();
        cs.Txt_Goal = Stepper(panels[4], "Goal", cs.AddGoal, 1, out plus, out minus);
        cs.Plus_Goal = plus.GetComponent<Image>();
        cs.Minus_Goal = minus.GetComponent<Image>();

        // The time limit steps by 30 and the tries limit by 1. Limit fills in the yes/no buttons
        // and plus/minus images through its out parameters.
        cs.TimeStruct = Limit(panels[5], "Time", cs.SetTime, cs.AddTime, 30,
            out cs.TimeYesButton, out cs.TimeNoButton, out cs.Plus_Time, out cs.Minus_Time);
        cs.TriesStruct = Limit(panels[6], "Tries", cs.SetTries, cs.AddTries, 1,
            out cs.TriesYesButton, out cs.TriesNoButton, out cs.Plus_Tries, out cs.Minus_Tries);

        // The toggles ignore the new value and call the matching Toggle method on every change.
        cs.TG_KidMode = Tgl(panels[7], "KidMode", false, b => cs.ToggleKidMode());
        cs.TG_ColorDouble = Tgl(panels[7], "Duplicates", false, b => cs.ToggleColorDouble());
        cs.TG_EmptySlots = Tgl(panels[7], "EmptySlots", false, b => cs.ToggleEmptySlots());

        Btn(go, "Launch", cs.LaunchGame, "PLAY");
        return cs;
    }

    /// <summary>A custom-screen button (ButtonCustomSettings): its image, label, and the objects it shows when on.</summary>
    static ButtonCustomSettings Setting(GameObject parent, string name, UnityAction onClick, params GameObject[] toActivate)
    {
        // The label is the upper-cased name, so "Colors" shows "COLORS".
        var b = Btn(parent, name, onClick, name.ToUpper());
        // The Text is looked up with inactive objects included.
        return new ButtonCustomSettings { bgImage = b.GetComponent<Image>(), txt = b.GetComponentInChildren<Text>(true), toActivate = toActivate };
    }

    /// <summary>The time or tries limit: "…On" / "…Off" buttons and a stepper on the panel's image.</summary>
    static StructCustom Limit(GameObject panel, string name, UnityAction<bool> set, UnityAction<int> add, int step,
        out ButtonCustomSettings on, out ButtonCustomSettings off, out Image plusImage, out Image minusImage)
    {
        on = Setting(panel, name + "On", () => set(true));
        off = Setting(panel, name + "Off", () => set(false));
        Button plus, minus;
        var txt = Stepper(panel, name, add, step, out plus, out minus);
        plusImage = plus.GetComponent<Image>();
        minusImage = minus.GetComponent<Image>();
        // The StructCustom's bg is an Image added to the panel object itself.
        return new StructCustom { txt = txt, bg = panel.AddComponent<Image>(), plusButton = plus, minusButton = minus };
    }

    /// <summary>A value with its "…Minus" and "…Plus" buttons, calling add(-step) / add(step).</summary>
    static Text Stepper(GameObject parent, string name, UnityAction<int> add, int step, out Button plus, out Button minus)
    {
        // Children are created in order Minus, Value, Plus. With the time limit's step of 30,
        // Minus calls AddTime(−30) and Plus calls AddTime(30).
        minus = Btn(parent, name + "Minus", () => add(-step), "-");
        var t = Label(parent, name + "Value");
        plus = Btn(parent, name + "Plus", () => add(step), "+");
        return t;
    }

    /// <summary>The shop: one ShopItemForList a bonus ("ShopHint", bought with "BuyHint", ...), the boosters
    /// hidden before their levels, the video items dimmed with no ad.</summary>
    static GameObject Shop(GameObject parent)
    {
        var go = Go("ShopUI", parent);
        var list = Go("Items", go);
        var dis = list.AddComponent<DisableBeforeLevel>();
        // Six bonus types get one list item each, named "Shop" plus the type.
        var types = new[] { BonusManager.enumBonusType.Coins, BonusManager.enumBonusType.Lives, BonusManager.enumBonusType.Hint,
            BonusManager.enumBonusType.RemoveColor, BonusManager.enumBonusType.RemoveSlot, BonusManager.enumBonusType.MoreMoveTime };
        // Every item receives all seven bonus images, keyed by these names and each given a
        // "bonus_"-prefixed sprite.
        string[] imgs = { "kidmode", "hint", "removeslot", "removecolor", "coins", "lives", "moretime/tries" };
        foreach (var t in types)
        {
            var it = Go("Shop" + t, list);
            var s = it.AddComponent<ShopItemForList>();
            s.bonusType = t;
            foreach (var n in imgs)
                s.images.Add(new ShopItemForList.BonusImage { bonusName = n, img = Spr("bonus_" + n) });
            s.BonusItemImage = Add<Image>(it, "Icon");
            s.text = Label(it, "Name");
            s.itemCounter = Label(it, "Count").gameObject.AddComponent<ItemCounter>();
            // An empty label still creates the Text child that the buy script's label needs.
            var buy = Btn(it, "Buy" + t, null, "");
            s.buttonBuyItemShop = buy.gameObject.AddComponent<ButtonBuyItemShop>();
            s.buttonBuyItemShop.label = buy.GetComponentInChildren<Text>(true);
            buy.onClick.AddListener(s.buttonBuyItemShop.OnClick);
            // Only the Coins and Lives buy buttons get an Animator and UnityAdDisable.
            if (t == BonusManager.enumBonusType.Coins || t == BonusManager.enumBonusType.Lives)
            {
                buy.gameObject.AddComponent<Animator>();
                buy.gameObject.AddComponent<UnityAdDisable>();
            }
            // DisableBeforeLevel on the list is handed the RemoveColor and RemoveSlot items.
            if (t == BonusManager.enumBonusType.RemoveColor) dis.removeColor = it;
            if (t == BonusManager.enumBonusType.RemoveSlot) dis.removeSlot = it;
        }
        return go;
    }
}
