// Stand-in for the Unity engine (UnityEngine): Host, the player's side (not Unity's API; only example/ and
// tests/ call it) — scene builders, frames, prefabs, and input delivered through the EventSystems handlers
// the way Unity's input module does it (press, release, click, drag; handlers found up the parents),
// the app leaving and coming back.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        static PointerEventData last;
        internal static PointerEventData LastPointer { get { return last; } }

        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        public static void Reset(string dataPath)
        {
            Engine.Reset();
            QuitRequested = false;
            last = null;
            PlayerPrefs.SaveIfDirty();
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
        }

        public static void Frame(float dt = 1f / 30f) { Engine.Frame(dt); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds * 30f - 0.001f); i > 0; i--) Engine.Frame(1f / 30f);
        }

        public static void MarkPrefab(GameObject go) { go.prefab = true; }

        public static GameObject Find(string nameOrPath) { return Engine.Find(nameOrPath); }

        /// <summary>
        /// Press, release and click all happen within this one call, with no frame run between
        /// them.
        /// </summary>
        public static bool Tap(string nameOrPath)
        {
            var go = Target(nameOrPath);
            if (go == null) return false;
            var d = Press(go);
            Send<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp(e));
            bool clicked = d.pointerPress != null && d.pointerPress == Handler<IPointerClickHandler>(go)
                && Send<IPointerClickHandler>(d.pointerPress, d, (h, e) => h.OnPointerClick(e));
            d.pointerPress = null;
            return clicked;
        }

        /// <summary>
        /// No click follows the release here, however long or short the hold, while Unity's input
        /// module still sends a click on release when the pressed object is the click handler under
        /// the pointer.
        /// </summary>
        public static void Hold(string nameOrPath, float seconds)
        {
            var go = Target(nameOrPath);
            if (go == null) return;
            var d = Press(go);
            Run(seconds);
            Send<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp(e));
            d.pointerPress = null;
        }

        /// <summary>
        /// Unlike Unity's input module, the whole drag runs within this call with no frame between
        /// press, move and release, and neither OnInitializePotentialDrag nor OnDrop is sent.
        /// </summary>
        public static void Drag(string from, string to)
        {
            var a = Target(from);
            var b = Target(to);
            if (a == null || b == null) return;
            var d = Press(a);
            d.pointerDrag = Handler<IDragHandler>(a);
            d.position = b.transform.position;
            d.hovered = Chain(b);
            if (d.pointerDrag != null)
            {
                Send<IBeginDragHandler>(d.pointerDrag, d, (h, e) => h.OnBeginDrag(e));
                d.dragging = true;
                if (d.pointerPress != d.pointerDrag)
                {
                    Send<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp(e));
                    d.eligibleForClick = false;
                    d.pointerPress = null;
                }
                Send<IDragHandler>(d.pointerDrag, d, (h, e) => h.OnDrag(e));
            }
            Send<IPointerUpHandler>(d.pointerPress, d, (h, e) => h.OnPointerUp(e));
            if (d.pointerPress != null && d.eligibleForClick && d.pointerPress == Handler<IPointerClickHandler>(b))
                Send<IPointerClickHandler>(d.pointerPress, d, (h, e) => h.OnPointerClick(e));
            if (d.dragging) Send<IEndDragHandler>(d.pointerDrag, d, (h, e) => h.OnEndDrag(e));
            d.dragging = false;
            d.pointerPress = null;
        }

        public static void Escape() { Engine.nextKeys.Add(KeyCode.Escape); }

        // The app leaves and comes back (the phone's home button, a store page or a browser over it).
        public static void LeaveAndReturn() { Engine.LeaveAndReturn(); }

        static GameObject Target(string nameOrPath)
        {
            var go = Engine.Find(nameOrPath);
            if (go == null) Debug.LogWarning("Host: no active object '" + nameOrPath + "'");
            return go;
        }

        static List<GameObject> Chain(GameObject go)
        {
            var l = new List<GameObject>();
            for (var t = go.transform; t != null; t = t.parent) l.Add(t.gameObject);
            return l;
        }

        // Pointer down on go: the press goes to the first handler up the parents, as Unity's input module does.
        static PointerEventData Press(GameObject go)
        {
            var d = new PointerEventData(EventSystem.current)
            {
                position = go.transform.position,
                pressEventCamera = Camera.main,
                hovered = Chain(go),
                eligibleForClick = true,
            };
            last = d;
            var h = Handler<IPointerDownHandler>(go);
            Send<IPointerDownHandler>(h, d, (x, e) => x.OnPointerDown(e));
            d.pointerPress = h ?? Handler<IPointerClickHandler>(go);
            return d;
        }

        static bool Handles<T>(Component c) where T : class
        {
            var b = c as Behaviour;
            return c is T && !c.destroyed && ((object)b == null || b.isActiveAndEnabled);
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            for (var t = go == null ? null : go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components) if (Handles<T>(c)) return t.gameObject;
            return null;
        }

        static bool Send<T>(GameObject go, PointerEventData d, Action<T, PointerEventData> call) where T : class
        {
            if (go == null) return false;
            bool any = false;
            foreach (var c in go.components.ToArray())
                if (Handles<T>(c))
                {
                    any = true;
                    try { call(c as T, d); }
                    catch (Exception e) { Engine.LogException(e); }
                }
            return any;
        }
    }
}
