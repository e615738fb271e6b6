// Stand-in for the Unity engine's player loop: the scene's objects, the frame loop (fixed step of 1/30 s),
// lifecycle messages, coroutines, Invoke, deferred Destroy, Instantiate, and the typed commands that play
// the part of the screen and the touch input (wait, tap, click, type, select, show, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Unity's frame length follows real time; here every frame lasts exactly this long (times
        /// Time.timeScale, see Step), so the same input always gives the same timings.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Action> updaters = new List<Action>();
        static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static bool inFrame, ended;

        /// <summary>Counts resets, so a library that registers an updater can tell it must register again.</summary>
        public static int ResetCount;
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;
        /// <summary>Exceptions that the loop caught and logged, as Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

        public static void AddUpdater(Action updater) { updaters.Add(updater); }

        /// <summary>An empty scene at time 0, a fresh random seed, PlayerPrefs read again from the data folder.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); updaters.Clear();
            pendingDestroy.Clear(); Exceptions.Clear();
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1;
            Input.Clear();
            // Unity seeds UnityEngine.Random differently at each start; the fixed seed 1 here
            // makes every run after a reset draw the same numbers.
            Random.rng = new System.Random(1);
            QuitRequested = false; ended = false;
            PlayerPrefs.Load();
            Resources.cache.Clear();
            ResetCount++;
        }

        public static void Run(float seconds)
        {
            // Time moves only in whole frames: wait 0.05 runs Math.Round(1.5) = 2 frames, wait
            // 0.01 rounds to 0 and runs none, and once Application.Quit has been called no further
            // frame starts.
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>The end of the program (quit, or the end of its input): OnApplicationQuit once to every live behaviour.</summary>
        public static void End()
        {
            if (ended) return;
            ended = true;
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed) Send(b, "OnApplicationQuit");
        }

        public static void Step()
        {
            inFrame = true;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            MonoBehaviour[] snapshot = behaviours.ToArray();
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            }
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "Update");
            }
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToArray())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Send(inv.owner, inv.method);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.endOfFrame && co.resumeAt <= Time.time + 1e-4f && (co.waitFor == null || co.waitFor.done)) Advance(co);
            }
            foreach (Action u in updaters.ToArray()) Guard(u);
            foreach (MonoBehaviour b in snapshot)
            {
                if (!b.destroyed && b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            }
            foreach (Coroutine co in coroutines.ToArray()) if (co.endOfFrame) { co.endOfFrame = false; Advance(co); }
            coroutines.RemoveAll(c => c.done);
            Input.EndFrame();
            inFrame = false;
            DestroyPending(false);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Exceptions.Add(e);
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        internal static MethodInfo FindMessage(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (messageCache.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            messageCache[key] = m;
            return m;
        }

        /// <summary>Calls a message such as "Update" on a behaviour if its class declares it.</summary>
        public static void Send(MonoBehaviour b, string message)
        {
            MethodInfo m = FindMessage(b.GetType(), message);
            if (m == null) return;
            Guard(() =>
            {
                object r = m.Invoke(b, null);
                if (r is IEnumerator) b.StartCoroutine((IEnumerator)r);
            });
        }

        internal static void Added(MonoBehaviour b)
        {
            if (b.gameObject.isAsset) return;
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) { b.awoken = true; Send(b, "Awake"); if (!b.destroyed) Send(b, "OnEnable"); }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (nowActive != b.gameObject.activeInHierarchy || !b.enabled) continue;
                if (nowActive && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                Send(b, nowActive ? "OnEnable" : "OnDisable");
            }
            if (!nowActive) foreach (Coroutine co in coroutines) if (!co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed || co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Guard(() => { throw e; }); return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                co.waitFor = null;
                if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) co.endOfFrame = inFrame;
                else if (y is Coroutine) co.waitFor = (Coroutine)y;
                else if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
                else co.resumeAt = Time.time + FrameTime / 2;
                return;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            // Outside Step, for example in a handler that a typed command runs before its frame, a
            // Destroy with no delay is done at once, while Unity waits for the end of the current
            // frame; delayed ones wait for the end of a Step.
            if (!inFrame && delay <= 0) DestroyPending(false);
        }

        static void DestroyPending(bool all)
        {
            var due = pendingDestroy.Where(p => all || p.Value <= Time.time + 1e-4f).ToArray();
            foreach (var p in due) { pendingDestroy.Remove(p); if (!p.Key.destroyed) DestroyNow(p.Key); }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour)
                {
                    if (c.gameObject.activeInHierarchy && ((MonoBehaviour)c).enabled) Send((MonoBehaviour)c, "OnDisable");
                    if (((MonoBehaviour)c).awoken) Send((MonoBehaviour)c, "OnDestroy");
                    behaviours.Remove((MonoBehaviour)c);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (go.activeInHierarchy) go.SetActive(false);
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
                b.destroyed = true;
            }
            foreach (Component c in go.components) c.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Instantiate: copies the hierarchy, the components and their serialized fields, and
        /// points references inside the copied hierarchy at their copies.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneNode(original, map);
            copy.name = original.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, false);
            else copy.transform.localPosition = original.transform.position;
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            if (copy.activeInHierarchy)
            {
                foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>(false))
                {
                    if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) continue;
                    b.awoken = true;
                    Send(b, "Awake");
                    if (b.enabled && !b.destroyed) Send(b, "OnEnable");
                }
            }
            return copy;
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            RectTransform st = (RectTransform)src.transform, dt = (RectTransform)go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale; dt.localEulerAngles = st.localEulerAngles;
            dt.sizeDelta = st.sizeDelta; dt.pivot = st.pivot;
            go.SetActive(src.activeSelf);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                if (n is MonoBehaviour) { ((MonoBehaviour)n).enabled = ((MonoBehaviour)c).enabled; behaviours.Add((MonoBehaviour)n); }
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                GameObject cc = CloneNode(child.gameObject, map);
                cc.transform._parent = dt;
                dt.children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>
        /// Unlike Unity, which copies only serialized fields, this copies every non-readonly
        /// instance field of the component's own classes, private ones included, but only value
        /// types, strings, AnimationCurve and Object references; a List, array or other class field
        /// keeps what the new instance's constructor gave it, and fields declared on Behaviour and
        /// Component are not copied.
        /// </summary>
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(src);
                    if (ft.IsValueType || ft == typeof(string) || ft == typeof(AnimationCurve)) f.SetValue(dst, v);
                    else if (typeof(Object).IsAssignableFrom(ft))
                    {
                        Object o = v as Object, mapped;
                        f.SetValue(dst, o != null && map.TryGetValue(o, out mapped) ? mapped : o);
                    }
                }
            }
        }

        // ---------------------------------------------------------------- typed commands and screen

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public static string Execute(string line)
        {
            string[] p = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) return "";
            try
            {
                switch (p[0])
                {
                    case "wait": Run(float.Parse(p[1], CultureInfo.InvariantCulture)); return "";
                    case "tap": Tap(float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture)); return "";
                    case "click": Click(p[1]); return "";
                    case "type": Type(p[1], p.Length > 2 ? p[2] : ""); return "";
                    case "select": Select(p[1], float.Parse(p[2], CultureInfo.InvariantCulture)); return "";
                    case "show": return Show(p.Length > 1 ? p[1] : null);
                    case "quit": Application.Quit(); return "";
                }
                return "unknown command: " + p[0] + " (wait, tap, click, type, select, show, quit)\n";
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                return "bad command: " + e.Message + "\n";
            }
        }

        /// <summary>A hierarchy path from a root, inactive objects included.</summary>
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in objects)
            {
                if (go.transform.parent != null || go.name != parts[0]) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static GameObject Target(string path)
        {
            GameObject go = FindPath(path);
            if (go == null) throw new ArgumentException("no object at " + path);
            if (!go.activeInHierarchy) throw new ArgumentException(path + " is not shown");
            return go;
        }

        /// <summary>A touch in the tank at world (x, y): the camera maps the screen 1:1 to the world.</summary>
        public static void Tap(float x, float y)
        {
            Input.Press(new Vector3(x, y, 0));
            Step();
        }

        /// <summary>Pointer down, up and click on the object at the path, each to the first object up
        /// the hierarchy that handles it, as the EventSystem does; then one frame.</summary>
        public static void Click(string path)
        {
            GameObject go = Target(path);
            PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
            EventSystem.current.pointerOver = true;
            try
            {
                Raise<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                Raise<IPointerUpHandler>(go, h => h.OnPointerUp(data));
                // In Unity's EventSystem, up and click go to the object that handled the down;
                // here each of the three climbs from the target on its own, so they can reach
                // different objects, and the click is always sent.
                Raise<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            }
            finally { EventSystem.current.pointerOver = false; }
            Step();
        }

        static void Raise<T>(GameObject go, Action<T> call)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>();
                if (handlers.Length == 0) continue;
                foreach (T h in handlers) if (!(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled) Guard(() => call(h));
                return;
            }
        }

        public static void Type(string path, string text)
        {
            InputField field = Target(path).GetComponent<InputField>();
            if (field == null) throw new ArgumentException(path + " has no InputField");
            field.text = text;
            field.onEndEdit.Invoke(text);
            Step();
        }

        public static void Select(string path, float n)
        {
            GameObject go = Target(path);
            if (go.GetComponent<Dropdown>() != null) go.GetComponent<Dropdown>().value = (int)n;
            else if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = n;
            else if (go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = n != 0;
            else throw new ArgumentException(path + " has no Dropdown, Slider or Toggle");
            Step();
        }

        /// <summary>The screen: the active hierarchy under the path (every root without one), with each
        /// node's text, sprite and world position of sprites; an inactive node shows as one line.</summary>
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path != null)
            {
                GameObject go = FindPath(path);
                if (go == null) return "no object at " + path + "\n";
                Print(go.transform, 0, sb);
            }
            else foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Print(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Print(Transform t, int depth, StringBuilder sb)
        {
            GameObject go = t.gameObject;
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) { sb.Append(" (inactive)\n"); return; }
            foreach (Component c in go.components)
            {
                if (c is Text) sb.Append(" \"").Append(((Text)c).text).Append('"');
                else if (c is InputField) sb.Append(" [input: ").Append(((InputField)c).text).Append(']');
                else if (c is Dropdown) sb.Append(" [option ").Append(((Dropdown)c).value).Append(']');
                else if (c is Slider) sb.Append(" [value ").Append(((Slider)c).value).Append(']');
                else if (c is Toggle) sb.Append(((Toggle)c).isOn ? " [on]" : " [off]");
                else if (c is Image && ((Image)c).sprite != null) sb.Append(" <").Append(((Image)c).sprite.name).Append('>');
                else if (c is SpriteRenderer)
                {
                    SpriteRenderer r = (SpriteRenderer)c;
                    if (r.sprite != null) sb.Append(" <").Append(r.sprite.name).Append('>');
                    sb.Append(" at ").Append(((Vector2)t.position).ToString());
                }
            }
            sb.Append('\n');
            foreach (Transform child in t.children.ToArray()) Print(child, depth + 1, sb);
        }
    }
}
