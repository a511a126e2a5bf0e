// Stand-in for the host side of the Unity player, which Unity keeps outside its scripting API:
// the scene registry, prefab templates, the frame loop (Start, input messages, Update,
// coroutines and Invoke, then deferred Destroy and scene loads), mouse, keys and speech from
// the player, and the printed screen. Messages are found by reflection, private ones too, and
// an exception in any of them is logged and the game goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Windows.Speech;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static string activeScene;
        internal static double scaledTime, realTime;

        private static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Action> input = new List<Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string sceneToLoad;
        private static bool loading;
        private static int frame;
        private static GameObject hover, pressed;
        private static string lastLine;
        private static int repeats;

        // ---- for the player ----

        public static void RegisterScene(string name, Action layout)
        {
            sceneNames.Add(name);
            layouts[name] = layout;
        }

        // Marks an object built by a layout as a template outside the scene: no messages, not found.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            roots.Remove(go);
            return go;
        }

        public static bool QuitRequested => Application.quitRequested;

        // Runs one frame; true when it ended by loading a scene.
        public static bool Step()
        {
            frame++;
            scaledTime += Time.deltaTime;
            // Real time also moves a fixed tenth of a second per frame, whereas Unity reads it
            // from the wall clock.
            realTime += Time.FrameSeconds;
            RunStarts();
            foreach (Action a in input.ToList()) Guard(a);
            input.Clear();
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.started && Alive(b) && b.enabled) Send(b, "Update");
            Speech.Tick();
            RunCoroutines();
            RunInvokes();
            Input.keysDown.Clear();
            Input.mouseDown = false;
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (sceneToLoad == null) return false;
            string name = sceneToLoad;
            sceneToLoad = null;
            LoadNow(name);
            return true;
        }

        public static GameObject Find(string name, int n = 1) =>
            ActiveObjects().Where(g => g.name == name).Skip(n - 1).FirstOrDefault();

        /// <summary>
        /// Only the position changes: no OnMouseEnter, OnMouseExit or OnMouseOver is sent, whereas
        /// Unity sends them as the pointer crosses a collider.
        /// </summary>
        public static void MoveMouse(Vector3 position) => input.Add(() => Input.mousePosition = position);

        // Moves onto the object and presses: OnMouseDown if it has an enabled collider, onClick if
        // it has an interactable Button.
        public static void Press(GameObject go) => input.Add(() =>
        {
            Input.mousePosition = go.transform.position;
            if (hover != go)
            {
                if (hover != null) SendAll(hover, "OnMouseExit");
                hover = go;
                SendAll(go, "OnMouseEnter");
            }
            Input.mouseDown = true;
            // The given object is pressed directly with no raycast, whereas Unity sends
            // OnMouseDown to whichever collider lies under the pointer, which may be another
            // object in front.
            if (go.components.OfType<Collider2D>().Any(c => c.enabled))
            {
                pressed = go;
                SendAll(go, "OnMouseDown");
            }
            Button button = go.GetComponent<Button>();
            // The click goes straight to onClick with no EventSystem or raycast, so a button
            // covered by other UI still fires, whereas in Unity only the topmost raycast target
            // under the pointer receives it.
            if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        });

        public static void Release() => input.Add(() =>
        {
            if (pressed != null) SendAll(pressed, "OnMouseUp");
            pressed = null;
        });

        public static void Key(string key) => input.Add(() => Input.keysDown.Add(key));
        public static void Say(string words) => input.Add(() => Speech.Hear(words));

        public static void Flush()
        {
            if (lastLine != null) Console.WriteLine(repeats > 1 ? lastLine + " (x" + repeats + ")" : lastLine);
            lastLine = null;
            repeats = 0;
            Console.Out.Flush();
        }

        // The screen: each active object in hierarchy order, indented by depth, with what shows on it.
        public static string Look()
        {
            var sb = new StringBuilder("scene " + activeScene + "\n");
            foreach (GameObject root in roots.ToList()) Describe(root, 0, sb);
            sb.Append("cursor " + (Cursor.texture != null ? Cursor.texture.name : "default"));
            return sb.ToString();
        }

        private static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            foreach (Component c in go.components)
            {
                switch (c)
                {
                    case TMP_Text t when t.enabled: sb.Append(" \"" + t.text.Replace("\n", " / ") + "\""); break;
                    case Text t when t.enabled: sb.Append(" \"" + t.text.Replace("\n", " / ") + "\""); break;
                    case SpriteRenderer r when r.sprite != null: sb.Append(" sprite " + SpriteName(r.sprite)); break;
                    case RawImage w when w.texture != null: sb.Append(" texture " + w.texture.name); break;
                    case Animator n when n.TrueParameters.Any(): sb.Append(" [" + string.Join(", ", n.TrueParameters) + "]"); break;
                    case Button b when !b.interactable || !b.enabled: sb.Append(" button off"); break;
                    case Canvas v when !v.enabled: sb.Append(" canvas off"); break;
                    case AudioSource a when a.isPlaying: sb.Append(" playing " + a.clip.name); break;
                    case TMP_Dropdown d: sb.Append(" options " + string.Join("|", d.options.Select(o => o.text)) + " value " + d.value); break;
                }
            }
            var colliders = go.components.OfType<Collider2D>().ToList();
            if (colliders.Count > 0 && colliders.All(c => !c.enabled)) sb.Append(" collider off");
            Vector3 s = go.transform.localScale;
            if (s.x != 1 || s.y != 1) sb.Append(" scale " + (s.x == s.y ? s.x.ToString("0.##") : s.x.ToString("0.##") + "x" + s.y.ToString("0.##")));
            sb.Append('\n');
            foreach (Transform child in go.transform.children.ToList()) Describe(child.gameObject, depth + 1, sb);
        }

        private static string SpriteName(Sprite s) => s.name != "" ? s.name : s.texture != null ? s.texture.name : "";

        // ---- for the stand-in engine ----

        internal static void Write(string line)
        {
            if (line == lastLine) { repeats++; return; }
            Flush();
            lastLine = line;
            repeats = 1;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in roots.ToList())
                foreach (GameObject go in Walk(root))
                    yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Walk(child.gameObject))
                    yield return g;
        }

        internal static int SceneIndex(string name) => sceneNames.IndexOf(name);

        internal static void RequestScene(string name)
        {
            if (!layouts.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            sceneToLoad = name;
        }

        private static void LoadNow(string name)
        {
            foreach (GameObject root in roots.ToList())
                if (!root.keep) DestroyNow(root);
            activeScene = name;
            loading = true;
            try { layouts[name](); }
            finally { loading = false; }
            foreach (GameObject root in roots.ToList()) AwakenTree(root);
        }

        private static bool Alive(MonoBehaviour b) => !b.destroyed && b.gameObject != null && b.gameObject.activeInHierarchy;

        internal static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.FieldType == typeof(string) && Serialized(f) && f.GetValue(c) == null) f.SetValue(c, "");
        }

        private static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            behaviours.Add(b);
            if (!loading && c.gameObject.activeInHierarchy) Awaken(b);
        }

        private static void Awaken(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && Alive(b)) Send(b, "OnEnable");
        }

        private static void AwakenTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Awaken(b);
            foreach (Transform child in go.transform.children.ToList()) AwakenTree(child.gameObject);
        }

        // Awake or OnEnable on what became active, OnDisable on what stopped being active.
        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now || loading) return;
            ActiveChangedTree(go, now);
        }

        private static void ActiveChangedTree(GameObject go, bool now)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (now && !b.awoken) Awaken(b);
                else if (b.awoken && b.enabled) Send(b, now ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActiveChangedTree(child.gameObject, now);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || toDestroy.Contains(obj)) return;
            toDestroy.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                DestroyTree(go, go.activeInHierarchy);
                if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        private static void DestroyTree(GameObject go, bool wasActive)
        {
            foreach (Component c in go.components.ToList()) DestroyComponent(c, wasActive);
            foreach (Transform child in go.transform.children.ToList())
                DestroyTree(child.gameObject, wasActive && child.gameObject.activeSelf);
            go.destroyed = true;
            if (hover == go) hover = null;
            if (pressed == go) pressed = null;
        }

        private static void DestroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && wasActive) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copies = new List<(MonoBehaviour from, MonoBehaviour to)>();
            GameObject root = CloneTree(source, map, copies);
            root.name = source.name + "(Clone)";
            // Field values are copied as they are, so a serialized list or plain class object ends
            // up shared by source and clone, whereas Unity's Instantiate gives the clone its own
            // copies. Remap replaces only Unity Objects and Object arrays that point into the
            // copied tree.
            foreach (var (from, to) in copies)
                for (Type t = from.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map));
            if (parent != null)
            {
                root.transform._parent = parent;
                parent.children.Add(root.transform);
            }
            else roots.Add(root);
            if (!loading) AwakenTree(root);
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(MonoBehaviour, MonoBehaviour)> copies)
        {
            var go = new GameObject(source.name, false, false) { tag = source.tag };
            if (!source.activeSelf) go.SetActive(false);
            var t = (Transform)source.transform.ShallowCopy();
            t.children = new List<Transform>();
            t._parent = null;
            go.SetTransform(t);
            map[source] = go;
            map[source.transform] = t;
            foreach (Component comp in source.components.Skip(1).Where(c => !c.destroyed))
            {
                Component c;
                if (comp is MonoBehaviour mb)
                {
                    var copy = (MonoBehaviour)Activator.CreateInstance(comp.GetType(), true);
                    copy.enabled = mb.enabled;
                    copies.Add((mb, copy));
                    c = copy;
                }
                else
                {
                    c = (Component)comp.ShallowCopy();
                    c.AfterClone();
                }
                c.gameObject = go;
                go.components.Add(c);
                map[comp] = c;
                if (c is MonoBehaviour b) behaviours.Add(b);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map, copies);
                cc.transform._parent = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        // References into the cloned tree point at the clone's own parts.
        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object n)) return n;
            if (value is Object[] array && array.Any(e => e is not null && map.ContainsKey(e)))
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy[i] is not null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                return copy;
            }
            return value;
        }

        private static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                var pending = behaviours.Where(b => !b.started && b.awoken && b.enabled && Alive(b)).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !Alive(b) || !b.enabled) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        private static void SendAll(GameObject go, string message)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.enabled && !b.destroyed) Send(b, message);
        }

        // Calls the message if the behaviour has it; false when it has none.
        internal static bool Send(MonoBehaviour b, string message)
        {
            MethodInfo m = Method(b.GetType(), message);
            if (m == null) return false;
            Guard(() =>
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            });
            return true;
        }

        private static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0);
            return methods[(type, name)] = found;
        }

        private static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Write("exception: " + e.GetType().Name + ": " + e.Message);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(co => co.owner == owner);

        private static void Advance(Coroutine co)
        {
            co.done = true;
            Guard(() =>
            {
                if (!co.routine.MoveNext()) return;
                // Any yielded value other than WaitForSeconds, a nested IEnumerator or Coroutine
                // included, just resumes the routine next frame, whereas Unity first waits for the
                // nested routine to finish.
                co.resumeAt = scaledTime + (co.routine.Current is WaitForSeconds w ? w.seconds : 0);
                co.frame = frame;
                co.done = false;
            });
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || co.owner.gameObject == null || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.frame < frame && scaledTime >= co.resumeAt - 1e-6) Advance(co);
                if (co.done) coroutines.Remove(co);
            }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, scaledTime + time));

        private static void RunInvokes()
        {
            foreach (var inv in invokes.ToList())
            {
                if (inv.owner.destroyed || !inv.owner.gameObject.activeInHierarchy) invokes.Remove(inv);
                else if (scaledTime >= inv.at - 1e-6)
                {
                    invokes.Remove(inv);
                    Send(inv.owner, inv.method);
                }
            }
        }
    }
}
