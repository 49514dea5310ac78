/*
 * Holds the shared construction helpers and the Loading and Game scene builders, which Register
 * hands to Host by name. The helpers create named GameObjects, add UI components and wire
 * listeners. Composite builders such as Cat, Row, Launcher and Booster assemble larger pieces from
 * them. Template objects (the popup, the played row, the dragged cat and the hit effects) are
 * built on first request, passed to Host.MarkPrefab and cached in static fields, so later loads
 * reuse them. Loading fills the manager object with Globals, audio and cat colours. Game builds
 * the board, palette and every in-game screen, then links them to GameScript and UIHandler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scenes as the editor would hold them: objects, components and inspector values, built in code
/// with blank placeholder art. Registered by name with the host.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // Main loads "Loading" by this name and waits for "Home", so these names must match those
        // calls.
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Home", Home);
        Host.RegisterScene("Game", Game);
    }

    // ---- helpers shared by the scene builders ----

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with worldPositionStays false keeps the new object's local position, rotation
        // and scale.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // An object deactivated here does not enable the components the caller adds next until it
        // is activated.
        if (!active) go.SetActive(false);
        return go;
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        // The object is created with the given active state before T is added.
        return Go(name, parent, active).AddComponent<T>();
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        var t = Add<Text>(parent, name);
        // With the default, the label exists but is empty.
        t.text = text;
        return t;
    }

    static Button Btn(GameObject parent, string name, UnityAction onClick, string text = null)
    {
        var go = Go(name, parent);
        go.AddComponent<Image>();
        var b = go.AddComponent<Button>();
        // A null onClick leaves the button without a listener, so the caller can wire it
        // afterward.
        if (onClick != null) b.onClick.AddListener(onClick);
        // A null text adds no child. An empty string still adds an empty "Text" child, which
        // callers fetch with GetComponentInChildren.
        if (text != null) Label(go, "Text", text);
        return b;
    }

    static Toggle Tgl(GameObject parent, string name, bool on, UnityAction<bool> onChange = null)
    {
        var go = Go(name, parent);
        go.AddComponent<Image>();
        var t = go.AddComponent<Toggle>();
        // isOn is set before the listener is added, so the starting value does not fire onChange.
        t.isOn = on;
        if (onChange != null) t.onValueChanged.AddListener(onChange);
        return t;
    }

    /// <summary>
    /// Every sprite is blank; only its name tells them apart.
    /// </summary>
    static Sprite Spr(string name) { var s = new Sprite(); s.name = name; return s; }

    static AudioClip Clip(string name, float seconds = 0.2f)
    {
        // The clip is mono at 44100 Hz, with seconds × 44100 samples truncated. The default 0.2 s
        // gives 8820 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static Material Mat(string name) { var m = new Material(Shader.Find("Unlit/Texture")); m.name = name; return m; }

    /// <summary>
    /// Each RefAudioClip gets its own clip, named after the field or element.
    /// </summary>
    static RefAudioClip Ref(string name, float seconds = 0.2f) { var r = new RefAudioClip(); r.clip = Clip(name, seconds); return r; }

    static RefAudioClip[] Refs(string name, int n)
    {
        var a = new RefAudioClip[n];
        // The clips are named name0, name1 and so on, each with the default 0.2 s length.
        for (int i = 0; i < n; i++) a[i] = Ref(name + i);
        return a;
    }

    /// <summary>A cat: CatScript on an Image, its "CatHolder" (Animator, wiggle tween, eye trigger) and meshes.</summary>
    static CatScript Cat(GameObject parent, string name, Enums.eColor homeColor = Enums.eColor.Empty)
    {
        var go = Go(name, parent);
        go.AddComponent<Image>();
        var c = go.AddComponent<CatScript>();
        // With no colour given, HomeColor stays Empty.
        c.HomeColor = homeColor;
        var holder = Go("CatHolder", go);
        // The Animator's "Sleep" event is linked to TriggerCatsEyes.Trigger through a persistent
        // listener, so copies made from prefab cats keep the link.
        var sleep = new Animator.Event { trigger = "Sleep" };
        holder.AddComponent<Animator>().events.Add(sleep);
        // The holder's wiggle tween turns toward (0, 180, 10).
        holder.AddComponent<TweenRotation>().to = new Vector3(0, 180, 10);
        UnityEditor.Events.UnityEventTools.AddPersistentListener(sleep.call, holder.AddComponent<TriggerCatsEyes>().Trigger);
        c.Body = Add<SkinnedMeshRenderer>(holder, "Body");
        c.Head = Add<SkinnedMeshRenderer>(holder, "Head");
        c.Tail = Add<SkinnedMeshRenderer>(holder, "Tail");
        c.Shadow = Add<MeshRenderer>(holder, "Shadow");
        c.RightEye = Add<SkinnedMeshRenderer>(holder, "RightEye");
        c.LeftEye = Add<SkinnedMeshRenderer>(holder, "LeftEye");
        c.RightPupil = Add<SkinnedMeshRenderer>(holder, "RightPupil");
        c.LeftPupil = Add<SkinnedMeshRenderer>(holder, "LeftPupil");
        c.RightEar = Add<SkinnedMeshRenderer>(holder, "RightEar");
        c.LeftEar = Add<SkinnedMeshRenderer>(holder, "LeftEar");
        return c;
    }

    /// <summary>A slot a cat sits in: a cat plus ColorSlot and its collider, sized so drags hit it.</summary>
    static ColorSlot Slot(GameObject parent, string name, float x)
    {
        var c = Cat(parent, name);
        c.transform.localPosition = new Vector3(x, 0, 0);
        ((RectTransform)c.transform).sizeDelta = new Vector2(100, 100);
        c.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        // ColorSlot is added last, on the same object as the CatScript.
        return c.gameObject.AddComponent<ColorSlot>();
    }

    /// <summary>A row of 8 slots ("Slot1".."Slot8") and its red/orange/missing counters.</summary>
    static BoardScript Row(GameObject parent, string name, bool active = true)
    {
        var go = Go(name, parent, active);
        var b = go.AddComponent<BoardScript>();
        b.slots = new ColorSlot[8];
        // Slots sit 110 apart, from Slot1 at x 0 to Slot8 at x 770, leaving a 10-unit gap between
        // 100-wide slots.
        for (int i = 0; i < 8; i++) b.slots[i] = Slot(go, "Slot" + (i + 1), i * 110);
        // The counters are red, orange, missing in that order, all starting at "0". Show treats
        // that "000" state as unscored.
        b.validationSlots = new[] { Label(go, "Red", "0"), Label(go, "Orange", "0"), Label(go, "Missing", "0") };
        return b;
    }

    /// <summary>A slide-in panel: Pan with one transition of the given mode on its own rect.</summary>
    static Pan PanOf(GameObject go, Pan.Transition mode = Pan.Transition.MoveToBottom, float time = 0.3f)
    {
        var p = go.AddComponent<Pan>();
        // The single transition moves this object's own rect.
        p.anim.Add(Anim(go, mode, time));
        return p;
    }

    static Pan.Anim Anim(GameObject go, Pan.Transition mode, float time = 0.3f)
    {
        var a = new Pan.Anim();
        a.mode = mode;
        // Both directions are active, with the same duration in and out.
        a.active = Pan.Active.Both;
        a.rect = (RectTransform)go.transform;
        a.timeIn = time;
        a.timeOut = time;
        return a;
    }

    /// <summary>The popup prefab (Globals.prefPopUp, tutorial popups): single, double, gift and no-button forms.</summary>
    static GameObject PopUpPrefab(string name = "PopUp")
    {
        // A scene root, built once through PopUp and reused by every caller.
        var go = Go(name);
        go.AddComponent<TweenColor>();
        var p = go.AddComponent<PopUpScript>();
        p.bg = go.AddComponent<Image>();
        var pnl = Go("Panel", go);
        pnl.AddComponent<TweenAnchoredPosition>();
        p.pnlPanel = pnl;
        p.puDesc = Label(pnl, "Desc");
        // The gift and double-button parts start inactive; the OK button and description are
        // active.
        p.giftPanel = Go("GiftPanel", pnl, false);
        p.puDescGift = Label(p.giftPanel, "GiftDesc");
        p.puImageGift = Add<Image>(p.giftPanel, "GiftImage");
        p.Gift = Go("GiftAnim", pnl, false);
        // The popup buttons have no listeners and empty labels, and each label's Text is stored
        // right away.
        p.puButton = Btn(pnl, "PopOk", null, "");
        p.puButtonDesc = p.puButton.GetComponentInChildren<Text>(true);
        p.doublePanel = Go("Double", pnl, false);
        p.puLButton = Btn(p.doublePanel, "PopLeft", null, "");
        p.puLButtonDesc = p.puLButton.GetComponentInChildren<Text>(true);
        p.puRButton = Btn(p.doublePanel, "PopRight", null, "");
        p.puRButtonDesc = p.puRButton.GetComponentInChildren<Text>(true);
        Host.MarkPrefab(go);
        return go;
    }

    /// <summary>Camera.main and an EventSystem with the game's input module: every scene has them.</summary>
    static GameObject CameraAndEvents()
    {
        // The camera object is returned so Loading can add CameraLoadingScene to it.
        var cam = Add<Camera>(null, "Main Camera").gameObject;
        var es = Go("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<CustomStandAloneInputModule>();
        return cam;
    }

    /// <summary>
    /// The level launcher (Home and Game): the level's rules, its colours, the three boosters, Launch,
    /// Close and Shop. Names: "Launch", "CloseLauncher", "LauncherShop", "BoostColor", "BoostSlot", "BoostTime".
    /// Each time it opens it shows Globals.level (CallSet, an animation event in the editor).
    /// </summary>
    static LauncherScript Launcher(GameObject parent, UnityAction shop)
    {
        var go = Go("Launcher", parent, false);
        var l = go.AddComponent<LauncherScript>();
        // The EnableEvent has no delay, so CallSet runs inside OnEnable each time the launcher
        // opens.
        go.AddComponent<EnableEvent>().calls.AddListener(l.CallSet);
        l.LauncherPan = go;
        l.mode = Add<Image>(go, "ModeIcon");
        l.Lev = Label(go, "LevelName");
        l.slotsText = Label(go, "Slots");
        l.timeText = Go("Time", go);
        Label(l.timeText, "TimeValue");
        l.triesText = Go("Tries", go);
        Label(l.triesText, "TriesValue");
        l.bossPanel = Go("BossLevel", go, false);
        l.sp_Classic = Spr("icn_classic"); l.sp_Enigma = Spr("icn_enigma"); l.sp_Memory = Spr("icn_memory");
        var cats = Go("Colors", go);
        l.cats = new LauncherCat[8];
        // There is one entry for each colour value from 1 to 8, each named by its enum name and
        // fading through its own CanvasGroup.
        for (int i = 0; i < 8; i++)
        {
            var c = new LauncherCat();
            c.color = (Enums.eColor)(i + 1);
            c.bg_circle = Add<Image>(cats, c.color.ToString());
            c.cg = c.bg_circle.gameObject.AddComponent<CanvasGroup>();
            l.cats[i] = c;
        }
        l.colorDouble = Tgl(go, "Duplicates", false);
        l.emptySlots = Tgl(go, "EmptySlots", false);
        // Both toggles are non-interactive: they only display the level's rules.
        l.colorDouble.interactable = l.emptySlots.interactable = false;
        // Each booster's item id feeds its Amount counter; these ids match the names in the shop's
        // image list.
        l.RemoveColor = Booster(go, "BoostColor", "removecolor", l.UseColorBonus);
        l.RemoveSlots = Booster(go, "BoostSlot", "removeslot", l.UseRemoveSlot);
        l.MoreTime = Booster(go, "BoostTime", "moretime/tries", l.UseMoreTime);
        // The launcher's DisableBeforeLevel gets the remove-colour and remove-slot booster
        // objects.
        var d = go.AddComponent<DisableBeforeLevel>();
        d.removeColor = l.RemoveColor.Bg.gameObject;
        d.removeSlot = l.RemoveSlots.Bg.gameObject;
        Btn(go, "Launch", l.LaunchGame, "PLAY");
        Btn(go, "CloseLauncher", l.Close);
        // The shop action comes from the caller: Home passes ModeScript.GoToShop and Game passes
        // UIHandler.ShowShop.
        l.btn_shop = Btn(go, "LauncherShop", shop);
        return l;
    }

    static LauncherBonusButton Booster(GameObject parent, string name, string item, UnityAction use)
    {
        // LauncherBonusButton is a plain object holding references, not a component; clicking its
        // button calls use.
        var b = new LauncherBonusButton();
        var go = Btn(parent, name, use).gameObject;
        b.Bg = go.GetComponent<Image>();
        b.bg_on = Spr("bg_on"); b.bg_off = Spr("bg_off");
        b.icn = Add<Image>(go, "Icon");
        b.icn_on = Spr("icn_on"); b.icn_off = Spr("icn_off");
        b.icn_lock = Add<Image>(go, "Lock");
        b.icn_check = Add<Image>(go, "Check");
        b.amount = Label(go, "Amount");
        b.amount.gameObject.AddComponent<ItemCounter>().itemID = item;
        b.icn_vignette = Add<Image>(go, "Vignette");
        b.icn_von = Spr("von"); b.icn_voff = Spr("voff");
        b.desc = Label(go, "Desc");
        return b;
    }

    // ---- prefabs (assets: built once, kept out of the scenes) ----

    static GameObject popUpPref, rowPref, ghostPref;
    static GameObject[] hitPrefs;

    /// <summary>
    /// The popup is built on the first call and returned from the cache afterward.
    /// </summary>
    static GameObject PopUp() { if (popUpPref == null) popUpPref = PopUpPrefab(); return popUpPref; }

    /// <summary>Globals.pnlPref: a played row.</summary>
    static GameObject RowPrefab()
    {
        // The cached row is returned on later loads.
        if (rowPref != null) return rowPref;
        rowPref = Row(null, "Row").gameObject;
        ((RectTransform)rowPref.transform).sizeDelta = new Vector2(880, 110);
        Host.MarkPrefab(rowPref);
        return rowPref;
    }

    /// <summary>GameScript.draggedPref: the cat that follows a drag (a ColorSlot with no board, no collider).</summary>
    static GameObject GhostPrefab()
    {
        if (ghostPref != null) return ghostPref;
        // This cat gets a ColorSlot but no BoxCollider2D, unlike the board slots.
        var c = Cat(null, "Dragged");
        c.gameObject.AddComponent<ColorSlot>();
        ghostPref = c.gameObject;
        Host.MarkPrefab(ghostPref);
        return ghostPref;
    }

    /// <summary>UIHandler.hitParticles: the boss hit effects.</summary>
    static GameObject[] HitPrefabs()
    {
        // The set is rebuilt when the array is missing or its first object compares equal to null,
        // as a destroyed Unity object does.
        if (hitPrefs != null && hitPrefs[0] != null) return hitPrefs;
        hitPrefs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hitPrefs[i] = Go("Hit" + i);
            hitPrefs[i].AddComponent<ParticleSystem>();
            Host.MarkPrefab(hitPrefs[i]);
        }
        return hitPrefs;
    }

    // ---- Loading: the kept managers, the loading label and a cat ----

    static void Loading()
    {
        var cam = CameraAndEvents();
        var m = Go("Managers");

        var g = m.AddComponent<Globals>();
        // currentLoadingScene starts as an empty string.
        g.currentLoadingScene = string.Empty;
        // Red marks a good place, orange a bad place and white an empty one, matching Show's
        // red/orange counters.
        g.cGoodPlace = Color.red; g.cBadPlace = new Color(1f, 0.5f, 0f); g.cEmpty = Color.white;
        g.pnlPref = RowPrefab();
        g.prefPopUp = PopUp();
        // Every public Globals field whose type has a public "key" field gets that key set to the
        // Globals field's name, so Lives_count's key becomes "Lives_count".
        foreach (var f in typeof(Globals).GetFields())
        {
            var key = f.FieldType.GetField("key");
            if (key != null) key.SetValue(f.GetValue(g), f.Name);
        }
        // Defaults are assigned after the keys, one field or one shared value per line.
        g.Lives_count.defaultValue = 5;
        g.showAsk4Rate.defaultValue = g.firstLoginPref.defaultValue = g.firstGift.defaultValue = true;
        g.volume_sfx.defaultValue = g.volume_music.defaultValue = 1f;
        g.custom_to_guess.defaultValue = g.versus_to_guess.defaultValue = 4;
        g.custom_goal.defaultValue = g.versus_goal.defaultValue = 1;
        g.custom_tryLimit.defaultValue = g.versus_tryLimit.defaultValue = 10;
        g.custom_timeLimit.defaultValue = g.versus_timeLimit.defaultValue = 180;
        g.custom_memory_visible.defaultValue = g.versus_memory_visible.defaultValue = 3;
        g.custom_enigma_ap.defaultValue = g.versus_enigma_ap.defaultValue = 3;

        var a = m.AddComponent<AudioCollection>();
        foreach (var f in typeof(AudioCollection).GetFields())
        {
            // Clip length follows the field name: a name starting with "music" gives 30 s,
            // "jingle" 2 s, one ending in "nextpage" 0.4 s, and anything else 0.2 s.
            float len = f.Name.StartsWith("music") ? 30f : f.Name.StartsWith("jingle") ? 2f : f.Name.EndsWith("nextpage") ? 0.4f : 0.2f;
            if (f.FieldType == typeof(RefAudioClip)) f.SetValue(a, Ref(f.Name, len));
            else if (f.FieldType == typeof(RefAudioClip[])) f.SetValue(a, Refs(f.Name, 4));
        }

        var cc = m.AddComponent<CatColor>();
        cc.Unlit = Shader.Find("Unlit/Texture");
        cc.Stencil = Shader.Find("Stencil/Cat");
        cc.Head = Mat("Head"); cc.Body = Mat("Body"); cc.Tail = Mat("Tail"); cc.Shadow = Mat("Shadow");
        cc.RightEye = Mat("RightEye"); cc.LeftEye = Mat("LeftEye"); cc.RightEar = Mat("RightEar"); cc.LeftEar = Mat("LeftEar");
        cc.UpRightEyelid = Mat("UpRightEyelid"); cc.BotRightEyelid = Mat("BotRightEyelid");
        cc.UpLeftEyelid = Mat("UpLeftEyelid"); cc.BotLeftEyelid = Mat("BotLeftEyelid");
        cc.cRed = Color.red; cc.cBlue = Color.blue; cc.cYellow = Color.yellow; cc.cBlack = Color.black;
        cc.cOrange = new Color(1f, 0.5f, 0f); cc.cPink = new Color(1f, 0.6f, 0.8f); cc.cGreen = Color.green; cc.cPurple = new Color(0.5f, 0f, 0.5f);
        // One set of six closed-eye textures is shared by all eight colour entries.
        var eyes = new Texture[6];
        for (int i = 0; i < eyes.Length; i++) { eyes[i] = new Texture(); eyes[i].name = "eye_closed" + i; }
        foreach (var p in new[] { cc.red, cc.blue, cc.yellow, cc.black, cc.orange, cc.pink, cc.green, cc.purple })
        {
            p.RCloseEyes = eyes; p.LCloseEyes = eyes;
            // Each colour gets its own fresh eye and pupil materials.
            p.Unlit_right_eye = Mat("RightEye"); p.Unlit_left_eye = Mat("LeftEye");
            p.Unlit_right_pupil = Mat("RightPupil"); p.Unlit_left_pupil = Mat("LeftPupil");
        }

        // The level setter is told there are 100 levels.
        m.AddComponent<LevelSetterManager>().level_count = 100;
        m.AddComponent<SoundEventManager>();
        m.AddComponent<BonusManager>();
        m.AddComponent<LevelsManagerPrefab>();
        m.AddComponent<UnityAdsManager>();

        var canvas = Go("Canvas");
        // CameraLoadingScene on the camera gets the loading label.
        cam.AddComponent<CameraLoadingScene>().loading = Label(canvas, "LoadingText");
        Cat(canvas, "LoadingCat").gameObject.AddComponent<LoadingCat>();
        Label(canvas, "Version").gameObject.AddComponent<VersionNumber>();
    }

    /// <summary>A row of 8 cats that only shows a code (lost screen, "bad job" toast): no board, no colliders.</summary>
    static Transform CodeCats(GameObject parent, string name)
    {
        var go = Go(name, parent);
        // The code cats are named Cat1 to Cat8, each with a ColorSlot and no collider.
        for (int i = 0; i < 8; i++) Cat(go, "Cat" + (i + 1)).gameObject.AddComponent<ColorSlot>();
        return go.transform;
    }

    static TutoStep Step(string key, GameObject arrowAt = null, bool popUp = true, bool hint = false)
    {
        var s = new TutoStep();
        s.text_key = key;
        s.WithPopUp = popUp;
        // Every step uses the one shared popup prefab.
        s.ToInstantiate = PopUp();
        // Only the welcome step has a name replaced into its text.
        s.WithReplaceName = key == "res_tuto_welcome";
        // A step shows an arrow exactly when a target is given; the arrow sits 60 units above the
        // target.
        s.WithArrow = arrowAt != null;
        s.ArrowPos = arrowAt;
        s.ArrowScale = Vector3.one;
        s.ArrowOffset = new Vector3(0, 60, 0);
        // Each step gets its own click event, so listeners added to one step do not reach another.
        s.call = new Button.ButtonClickedEvent();
        s.giveHint = hint;
        return s;
    }

    // ---- Game: the board, the palette, the top bar and every end/pause screen ----

    static void Game()
    {
        CameraAndEvents();
        var canvas = Go("Canvas");
        var ui = Go("pnl_ui", canvas);
        ui.AddComponent<UI>();
        var h = ui.AddComponent<UIHandler>();
        // The three easing curves come from Lerp.
        h.OutBack = Lerp.OutBack; h.Linear = Lerp.Linear; h.ZigZag = Lerp.ZigZag;
        h.sp_Classic = Spr("icn_classic"); h.sp_Enigma = Spr("icn_enigma"); h.sp_Memory = Spr("icn_memory");
        h.p_retry_on = Spr("retry_on"); h.p_retry_off = Spr("retry_off");
        h.p_retry_icn_on = Spr("retry_icn_on"); h.p_retry_icn_off = Spr("retry_icn_off");
        h.p_popup_help = PopUp();
        h.hitParticles = HitPrefabs();

        var gsGo = Go("GameManager", canvas);
        var gs = gsGo.AddComponent<GameScript>();
        gs.achiev_codeFirstTry = "achiev_code_first_try";
        gs.achiev_codeLastTry = "achiev_code_last_try";
        gs.achiev_3stars = "achiev_3_stars";
        gs.draggedPref = GhostPrefab();
        gs.hint_sp = Spr("slot_hint");
        gs.normal_sp = Spr("slot_normal");
        // These are the same levels that get step arrays at the end of this method.
        gs.tutorialLevels = new List<int> { 1, 2, 4, 7, 10 };

        // Feedback panel: top bar, the played rows, the row being made, the palette.
        var fb = Go("FeedbackPan", ui);
        PanOf(fb);
        h.FeedbackPan = fb;
        h.FeedbackCan = fb.AddComponent<CanvasGroup>();
        // GameCan and FeedbackCan are one and the same CanvasGroup.
        h.GameCan = h.FeedbackCan;
        var top = Go("TopBar", fb);
        h.PanelTries = Go("Tries", top);
        h.tries = Label(h.PanelTries, "TriesLeft");
        h.PanelTimer = Go("Timer", top);
        h.ClockHand = Add<Image>(h.PanelTimer, "ClockHand");
        h.FillClock = Add<Image>(h.PanelTimer, "FillClock");
        h.ModeIcn = Add<Image>(top, "ModeIcon");
        h.GoalText = Label(top, "Goal");
        Btn(top, "Pause", () => gs.Pause(true));

        var gb = Go("GameBoard", fb);
        h.GameBoard = gb.AddComponent<LayoutElement>();
        var scrollGo = Go("Scroll", gb);
        ((RectTransform)scrollGo.transform).sizeDelta = new Vector2(900, 430);
        var scroll = scrollGo.AddComponent<ScrollRect>();
        var content = Go("Content", scrollGo);
        content.AddComponent<VerticalLayoutGroup>();
        scroll.content = (RectTransform)content.transform;
        // The board's scroll starts disabled.
        scroll.enabled = false;
        var sb = scrollGo.AddComponent<ScrollBehavior>();
        sb.crank = Add<Animator>(gb, "Crank");
        sb.scrollbar = Go("Scrollbar", gb, false);
        // Played rows go under content, and boards starts with the inactive "Row0".
        gs.boardPanel = content;
        gs.boards = new[] { Row(content, "Row0", false) };

        var board = Go("Board", fb);
        board.transform.localPosition = new Vector3(-400, -300, 0);
        var guess = Row(board, "Guess");
        // Only this guess row is made interactable.
        guess.interactable = true;
        gs.submitButton = Go("Submit", board).AddComponent<AdvancedButton>();
        gs.submitButton.gameObject.AddComponent<Image>();
        gs.submitButton.onClick.AddListener(gs.SubmitAnswer);
        h.UITopBoard = board.transform;

        // Versus: the code maker's row sits in MakingPan, hidden while the other player breaks the code.
        var making = Go("MakingPan", fb, false);
        // UIMaking is inactive inside the already inactive MakingPan.
        var uiMaking = Go("UIMaking", making, false);
        uiMaking.transform.localPosition = new Vector3(-400, -150, 0);
        var code = Row(uiMaking, "Code");
        // The code maker's submit calls the same SubmitAnswer as the guess row's Submit.
        gs.submitMakingButton = Btn(making, "SubmitCode", gs.SubmitAnswer);

        var palette = Go("Palette", ui);   // stays active: GameScript sizes it (GetComponentInParent) before SetUI
        palette.transform.localPosition = new Vector3(-400, -450, 0);
        palette.AddComponent<HorizontalLayoutGroup>();
        gs.colorButtons = new ColorButton[8];
        for (int i = 0; i < 8; i++)
        {
            // Palette cats are named Color1 to Color8 and are 100×100. Each ColorButton keeps its
            // own cat as _img.
            var cat = Cat(palette, "Color" + (i + 1));
            ((RectTransform)cat.transform).sizeDelta = new Vector2(100, 100);
            var cb = cat.gameObject.AddComponent<ColorButton>();
            cb._img = cat;
            cb.highlight = Add<Image>(cat.gameObject, "Highlight");
            gs.colorButtons[i] = cb;
        }

        // Game panel: the hint column and the board's frame.
        var gp = Go("GamePan", ui);
        // The game panel's Pan gets a second transition, so the hint column slides in with it.
        var gpPan = PanOf(gp);
        h.GamePan = gp;
        var hintCol = Go("HintCol", gp);
        hintCol.AddComponent<LayoutElement>().preferredWidth = 66;
        // LayoutElementTween starts disabled on the hint column.
        hintCol.AddComponent<LayoutElementTween>().enabled = false;
        var hint = Btn(hintCol, "Hint", gs.AskHint);
        Add<TweenScale>(hint.gameObject, "img_hint").gameObject.AddComponent<Image>();
        gs.hintButton = hint.gameObject;
        gs.hintQT = Label(hintCol, "Hints");
        // The hint count reads the "hint" item.
        gs.hintQT.gameObject.AddComponent<ItemCounter>().itemID = "hint";
        gpPan.anim.Add(Anim(hintCol, Pan.Transition.MoveToBottom));

        h.Curtain = Go("Curtain", ui, false);
        Go("CurtainShade", h.Curtain, false);
        h.CurtainCan = h.Curtain.AddComponent<CanvasGroup>();
        h.StencilQuad = Add<MeshRenderer>(ui, "StencilQuad").transform;
        h.UIPropsPan = Go("UIPropsPan", ui).transform;
        Go("InGameProps", ui);

        // Boss: life bar, the three bosses, the hit effects' canvas.
        h.BossUI = Go("BossUI", ui, false);
        PanOf(h.BossUI);
        h.BossCan = h.BossUI.AddComponent<CanvasGroup>();
        h.bossLife = Add<Slider>(h.BossUI, "BossLife");
        h.boss_canvas = Go("BossCanvas", h.BossUI).transform;
        h.DogBoss = Go("Dog", h.BossUI);
        h.RatBoss = Go("Rat", h.BossUI);
        h.ParrotBoss = Go("Parrot", h.BossUI);
        var bs = Go("Boss", h.BossUI).AddComponent<BossScript>();
        bs.boss = bs.gameObject.AddComponent<Animator>();

        // Modes, all on the game object as GameScript looks them up.
        foreach (AbstractMode md in new AbstractMode[] { gsGo.AddComponent<Classic>(), gsGo.AddComponent<Enigma>(),
            gsGo.AddComponent<Memory>(), gsGo.AddComponent<Versus>() })
        {
            // All four modes share the guess row and the board object.
            md._board = guess;
            md.gameBoard = board;
        }
        // The component is fetched back by type after the loop to set the memory-only fields.
        var mem = gsGo.GetComponent<Memory>();
        mem.curtain = h.Curtain;
        mem.Stencil = h.StencilQuad;

        // Two players.
        h.VersusUI = Go("VersusUI", ui, false);
        h.VersusPan = PanOf(h.VersusUI);
        // The two score blocks are numbered 1 and 2.
        h.p1Score = Player(h.VersusUI, 1);
        h.p2Score = Player(h.VersusUI, 2);
        h.payerMaking = Label(h.VersusUI, "PlayerMaking");
        var vs = gsGo.GetComponent<Versus>();
        vs.UIboard = board;
        vs.UIMaking = uiMaking;
        vs.MakingPan = making;
        vs.VersusUI = h.VersusUI;
        // In versus, the "Code" row is the maker's board and the guess row is the breaker's.
        vs._boardMaking = code;
        vs._boardBreaking = guess;
        h.Win2PUI = Go("Win2P", ui, false);
        h.win2pText = Label(h.Win2PUI, "Winner");
        // OK goes on through BackWin; Replay restarts.
        Btn(h.Win2PUI, "VersusOk", gs.BackWin, "OK");
        Btn(h.Win2PUI, "VersusReplay", gs.Restart);

        // Toasts.
        h.sameTryToast = Go("Toast", ui, false);
        var toastPanel = Go("ToastPanel", h.sameTryToast);
        Label(toastPanel, "ToastText");
        // The Pan sits on the toast object, but its transition moves the inner panel.
        h.sameTryToast.AddComponent<Pan>().anim.Add(Anim(toastPanel, Pan.Transition.MoveToBottom));
        h.TurnGoodJob = Go("GoodJob", ui, false);
        h.gj_text = Label(h.TurnGoodJob, "GoodJobText");
        h.TurnBadJob = Go("BadJob", ui, false);
        h.bj_text = Label(h.TurnBadJob, "BadJobText");
        h.bj_solution = CodeCats(h.TurnBadJob, "BadJobCode");

        // Launcher and shop (next level, retry).
        var launcher = Launcher(ui, h.ShowShop);
        // The back key on the launcher calls the BackButton's event. CloseLauncher already calls
        // l.Close, and this adds a second listener, so a click also invokes that event.
        var back = launcher.gameObject.AddComponent<BackButton>();
        launcher.transform.FindChild("CloseLauncher").GetComponent<Button>().onClick.AddListener(back.vnt.Invoke);
        h.LauncherUI = launcher.gameObject;
        h.ShopUI = Shop(ui);
        h.ShopUI.SetActive(false);
        // The shop's close button goes through launcher.Close.
        Btn(h.ShopUI, "CloseShop", launcher.Close);

        // Pause.
        var pause = h.PauseUI = Go("PausePanel", ui, false);
        h.p_level = Label(Go("LevelBox", pause), "PauseLevel");
        h.p_typeLevel = Label(pause, "PauseMode");
        h.p_icn_level = Add<Image>(pause, "PauseIcon");
        h.p_tries = Label(Go("TriesBox", pause), "PauseTries");
        var clock = Go("ClockBox", pause);
        h.p_clockHand = Add<Image>(clock, "PauseClockHand");
        h.p_fillClock = Add<Image>(clock, "PauseFillClock");
        h.p_imgbar = Add<Image>(pause, "Bar");
        // Both life warnings show "-1".
        h.p_life_indicator = Label(pause, "LifeWarning", "-1").gameObject;
        h.p_life_indicator_retry = Label(pause, "RetryLifeWarning", "-1").gameObject;
        h.p_life_counter = Go("LivesBox", pause);
        Label(h.p_life_counter, "Lives").gameObject.AddComponent<ItemCounter>().itemID = "lives";
        Label(h.p_life_counter, "NextLife").gameObject.AddComponent<TimerLife>().button = Go("NextLifeIcon", h.p_life_counter);
        // Restart's button object is kept so UIHandler can swap its retry sprites.
        var retry = Btn(pause, "Restart", gs.Restart);
        Add<Image>(retry.gameObject, "RetryIcon");
        h.p_retry_button = retry.gameObject;
        Btn(pause, "Resume", () => gs.Pause(false));
        Btn(pause, "PauseHome", h.GoHome);
        Btn(pause, "Help", h.ShowPopUpTuto);

        // Win.
        var win = h.WinUI = Go("WinPanel", ui, false);
        h.w_level = Label(Go("WinLevelBox", win), "WinLevel");
        h.w_typeLevel = Label(win, "WinMode");
        h.w_icn_level = Add<Image>(win, "WinIcon");
        h.w_pnl_star = Go("Stars", win);
        h.Stars = new GameObject[3];
        // Three "*" labels stand for the stars.
        for (int i = 0; i < 3; i++) h.Stars[i] = Label(h.w_pnl_star, "Star" + (i + 1), "*").gameObject;
        h.w_coins_panel = Go("CoinsPanel", win, false);
        h.w_coins_custom = Label(h.w_coins_panel, "CoinsWon");
        h.w_next_button = Btn(win, "Next", gs.BackWin, "NEXT").gameObject;
        Btn(win, "Replay", gs.Restart);
        Btn(win, "WinHome", h.GoHome);

        // Ask for a rate, in place of the win screen now and then.
        var rate = h.AskForRateUI = Go("AskForRate", ui, false);
        var ask = rate.AddComponent<Ask4RateScript>();
        ask.AskText = Label(rate, "AskText", TextManager.translate["res_ask4rate"]);
        ask.never = Tgl(rate, "Never", false);
        ask.animPanel = rate;
        // A fresh close event calls ShowWin, so closing the request leads on to the win screen.
        ask.toDoClose = new Button.ButtonClickedEvent();
        ask.toDoClose.AddListener(h.ShowWin);
        // Yes and No each run their own action and then CallEnd.
        Btn(rate, "RateYes", () => { ask.YesClicked(); ask.CallEnd(); }, TextManager.translate["res_yes"]);
        Btn(rate, "RateNo", () => { ask.Close(); ask.CallEnd(); }, TextManager.translate["res_no"]);

        // Lost.
        var lost = h.LostUI = Go("LostPanel", ui, false);
        h.ls_level = Label(Go("LostLevelBox", lost), "LostLevel");
        h.l_typeLevel = Label(lost, "LostMode");
        h.ls_icn_level = Add<Image>(lost, "LostIcon");
        h.ls_solution = CodeCats(lost, "Solution");
        // The "-1" label has both a position tween and a fade.
        var minus = Label(Go("LifeBox", lost), "MinusLife", "-1").gameObject;
        minus.AddComponent<TweenAnchoredPosition>();
        h.minus_life_tween = minus.AddComponent<TweenFade>();
        Btn(lost, "Retry", gs.BackLost, "RETRY");
        Btn(lost, "LostHome", h.GoHome);

        // Tutorial: levels 1, 2, 4, 7 and 10.
        var tuto = gsGo.AddComponent<Tutorial>();
        tuto.Arrow = Go("Arrow", ui, false);
        tuto.Arrow.AddComponent<TweenRotation>();
        GameObject c1 = gs.colorButtons[0].gameObject, c2 = gs.colorButtons[1].gameObject, c3 = gs.colorButtons[2].gameObject;
        // Level 1 has seven steps. The two colour picks have no popup, the hint step gives a hint,
        // and the last step points at the guess row's second slot.
        tuto.stepsLevel1 = new[] {
            Step("res_tuto_welcome", c1), Step("res_tuto_pick", c2, false), Step("res_tuto_pick", c3, false),
            Step("res_tuto_submit", gs.submitButton.gameObject), Step("res_tuto_result", gs.submitButton.gameObject),
            Step("res_tuto_hint", gs.hintButton, true, true), Step("res_tuto_hint_slot", guess.slots[1].gameObject) };
        tuto.stepsLevel2 = new[] { Step("res_tuto_tries", h.PanelTries) };
        tuto.stepsLevel4 = new[] { Step("res_tuto_enigma") };
        tuto.stepsLevel7 = new[] { Step("res_tuto_memory") };
        tuto.stepsLevel10 = new[] { Step("res_tuto_time", h.PanelTimer) };
        // A one-step level's step ends with its popup's OK, and the arrow goes with it.
        foreach (var one in new[] { tuto.stepsLevel2, tuto.stepsLevel4, tuto.stepsLevel7, tuto.stepsLevel10 }) one[0].call.AddListener(tuto.DisableArrow);
    }

    static PlayerUI Player(GameObject parent, int i)
    {
        // PlayerUI is a plain object; its score label "Score1" or "Score2" starts at "0".
        var p = new PlayerUI();
        var go = Go("Player" + i, parent);
        p.bg = go.AddComponent<Image>();
        p.bg_number = Add<Image>(go, "Number");
        p.player = Label(go, "Name");
        p.player.gameObject.AddComponent<PlayerName>().i = i;
        p.score = Label(go, "Score" + i, "0");
        return p;
    }
}
