// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and Transform with the
// scene hierarchy, component life cycle, prefab content made on lookup, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName;
        internal bool destroyed;
        internal bool keepOnLoad;

        public virtual string name { get { return mName; } set { mName = value; } }

        /// <summary>
        /// Gives the runtime identity hash, which two live objects can share, whereas Unity gives
        /// each live object its own instance ID.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return GetInstanceID(); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0f) { EngineHost.Later(t, () => Destroy(obj)); return; }
            EngineHost.pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Transform tr) tr.gameObject.DestroyHierarchy();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) go.transform.root.gameObject.keepOnLoad = true;
            else if (target is Component c) c.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            // A destroyed GameObject still passes this type test and is cloned, whereas Unity
            // throws for a destroyed original just as it does for null.
            if (original is GameObject go) return go.Clone(null);
            if (original is Component c) { var copy = c.gameObject.Clone(null); return copy.GetComponent(c.GetType()); }
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Any other engine object is handed back as it is rather than copied, unlike Unity,
            // whose Instantiate returns a new copy of such an object.
            return original;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var o = Instantiate(original);
            // Only the position of a cloned GameObject is set. The rotation argument is ignored,
            // and a cloned component's object keeps its copied pose, whereas Unity places and
            // rotates the new object in both cases.
            if (o is GameObject g) g.transform.position = position;
            return o;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        /// <summary>Stands for asset content (a prefab, the copies made of it, and children made this way):
        /// a missing child is made on Find, a missing component on GetComponent.</summary>
        internal bool isContent;
        /// <summary>A prefab asset itself: not in the scene, its scripts do not run.</summary>
        internal bool isAsset;
        private Transform mTransform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            isContent = asset;
            mTransform = new Transform();
            mTransform.gameObjectRef = this;
            components.Add(mTransform);
            if (!asset) EngineHost.roots.Add(this);
        }

        /// <summary>Makes an object that stands for asset content (as a prefab from Resources.Load is).</summary>
        public static GameObject CreateAsset(string name) { return new GameObject(name, true); }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return mTransform; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfValue) return false;
                var p = mTransform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (destroyed || activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            bool after = activeInHierarchy;
            if (before != after) HierarchyActiveChanged(after);
        }

        internal void HierarchyActiveChanged(bool nowActive)
        {
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b) { if (nowActive) b.Activate(); else b.Deactivate(); }
            }
            foreach (var child in mTransform.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.HierarchyActiveChanged(nowActive);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return mTransform;
            // Attributes on the type, such as RequireComponent, are not read, so no required
            // component is added along with it as Unity would add one.
            var c = (Component)Activator.CreateInstance(type, true);
            return Attach(c);
        }

        internal Component Attach(Component c)
        {
            c.gameObjectRef = this;
            components.Add(c);
            if (c is Behaviour b)
            {
                if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
                if (activeInHierarchy) b.Activate();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b) b.Removed();
            c.destroyed = true;
            components.Remove(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            if (destroyed) return null;
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            // Where Unity returns null for a missing component, asset content here gets a new one
            // made and attached.
            if (isContent && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                if (type == typeof(Transform)) return mTransform;
                var made = (Component)Activator.CreateInstance(type, true);
                SetInspectorReferences(made);
                // A model on asset content has the skeleton data its prefab gives it.
                if (made is SkeletonAnimation model) model.skeletonDataAsset = new SkeletonDataAsset();
                return Attach(made);
            }
            return null;
        }

        /// <summary>
        /// A game script made on asset content gets the references its prefab would set in the inspector:
        /// each unset public or [SerializeField] field of an engine object type is the content child of
        /// the field's name (or that child's component of the field's type).
        /// </summary>
        private void SetInspectorReferences(Component c)
        {
            var engine = typeof(GameObject).Assembly;
            for (var t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    bool inspector = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), false);
                    if (!inspector || f.IsInitOnly || ft.Assembly != engine || ft.IsAbstract || f.GetValue(c) as Object != null) continue;
                    if (ft == typeof(GameObject)) f.SetValue(c, mTransform.Find(f.Name).gameObject);
                    else if (typeof(Component).IsAssignableFrom(ft) && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
                        f.SetValue(c, mTransform.Find(f.Name).GetComponent(ft));
                }
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, includeInactive, list);
            return list.Where(type.IsInstanceOfType).ToArray();
        }
        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeSelfValue) return;
            list.AddRange(go.components.OfType<T>());
            foreach (var child in go.mTransform.children) Collect(child.gameObject, includeInactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = mTransform; t != null; t = t.parent)
            {
                // Every object up the chain is searched whatever its active state, whereas Unity's
                // parameterless GetComponentInParent passes over inactive objects.
                var c = t.gameObject.components.OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                if (EngineHost.CallMethod(mb, methodName, value, true)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored here. No error is logged when nothing receives the
            // message, unlike Unity under RequireReceiver, the default.
            foreach (var c in GetComponentsInChildren<MonoBehaviour>(false)) EngineHost.CallMethod(c, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var root in EngineHost.roots.ToArray())
                    if (root.name == parts[0] && root.activeInHierarchy)
                    {
                        if (parts.Length == 1) return root;
                        var t = root.transform.FindExisting(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var go in AllInScene()) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
        public static GameObject FindWithTag(string tag)
        {
            // An unknown tag just yields null here, unlike Unity, which throws for a tag that is
            // not defined in the project.
            foreach (var go in AllInScene()) if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        internal static IEnumerable<GameObject> AllInScene()
        {
            foreach (var root in EngineHost.roots.ToArray())
                foreach (var go in root.Descendants()) yield return go;
        }
        internal IEnumerable<GameObject> Descendants()
        {
            yield return this;
            foreach (var child in mTransform.children.ToArray())
                foreach (var go in child.gameObject.Descendants()) yield return go;
        }

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            bool wasActive = activeInHierarchy;
            foreach (var child in mTransform.children.ToArray()) child.gameObject.DestroyHierarchy();
            foreach (var c in components.ToArray())
            {
                if (c is Behaviour b) b.Removed();
                c.destroyed = true;
            }
            mTransform.SetParentInternal(null);
            EngineHost.roots.Remove(this);
            destroyed = true;
        }

        /// <summary>Instantiate: deep copy of the hierarchy and its components.</summary>
        internal GameObject Clone(Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = CopyTree(this, map);
            copy.name = name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            // Awake/OnEnable as the copy enters the scene, parents first.
            foreach (var go in copy.Descendants())
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb) EngineHost.behaviours.Add(mb);
            if (copy.activeInHierarchy) copy.HierarchyActiveChanged(true);
            return copy;
        }

        private static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.isContent = src.isContent;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            map[src.mTransform] = go.mTransform;
            go.mTransform.CopyPose(src.mTransform);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.mTransform.children)
            {
                var cg = CopyTree(child.gameObject, map);
                EngineHost.roots.Remove(cg);
                cg.mTransform.SetParentInternal(go.mTransform);
            }
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Object).Assembly;
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool fieldOfEngine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                    if (!fieldOfEngine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!fieldOfEngine && engineType == false && typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.DeclaringType == typeof(Behaviour) || f.DeclaringType == typeof(MonoBehaviour)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array arr && !(value is byte[]) && (typeof(Object).IsAssignableFrom(arr.GetType().GetElementType())))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other values, including arrays and lists of plain data or of serializable classes,
            // keep the same reference, so clone and source share them. Unity's Instantiate gives
            // the copy its own serialized instances.
            return value;
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectRef;
        public GameObject gameObject { get { return gameObjectRef; } }
        public Transform transform { get { return gameObjectRef == null ? null : gameObjectRef.transform; } }
        public override string name { get { return gameObjectRef?.name; } set { if (gameObjectRef != null) gameObjectRef.name = value; } }
        public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
        public bool CompareTag(string t) { return gameObjectRef.tag == t; }

        public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
        public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectRef.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectRef.SendMessage(methodName, value, options);
        }
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectRef.BroadcastMessage(methodName, value, options);
        }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;
        internal bool awoken, enabledCalled;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (gameObjectRef == null || !gameObjectRef.activeInHierarchy) return;
                if (value) Enable(); else Disable();
            }
        }
        public bool isActiveAndEnabled { get { return mEnabled && !destroyed && gameObjectRef != null && gameObjectRef.activeInHierarchy; } }

        internal void Activate()
        {
            if (!awoken) { awoken = true; OnAwake(); }
            if (mEnabled && !destroyed) Enable();
        }
        internal void Deactivate()
        {
            if (enabledCalled) Disable();
            OnDeactivated();
        }
        internal void Removed()
        {
            if (enabledCalled) Disable();
            if (awoken) OnRemoved();
        }
        private void Enable() { if (enabledCalled) return; enabledCalled = true; OnEnabled(); }
        private void Disable() { if (!enabledCalled) return; enabledCalled = false; OnDisabled(); }

        internal virtual void OnAwake() { }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
        internal virtual void OnDeactivated() { }
        internal virtual void OnRemoved() { }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform mParent;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool before = gameObject.activeInHierarchy;
            var world = position;
            SetParentInternal(p);
            if (p == null) { if (!gameObject.isAsset && !EngineHost.roots.Contains(gameObject)) EngineHost.roots.Add(gameObject); }
            else EngineHost.roots.Remove(gameObject);
            // Only the world position is kept, and rotation and scale stay local, whereas Unity
            // also keeps the world rotation and scale.
            if (worldPositionStays) position = world;
            bool after = gameObject.activeInHierarchy;
            if (before != after) gameObject.HierarchyActiveChanged(after);
        }
        internal void SetParentInternal(Transform p)
        {
            if (mParent != null) mParent.children.Remove(this);
            mParent = p;
            if (p != null) p.children.Add(this);
        }
        internal void CopyPose(Transform src)
        {
            localPosition = src.localPosition;
            localScale = src.localScale;
            localRotation = src.localRotation;
        }

        public Transform root { get { var t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.mParent) if (t == p) return true; return false; }

        /// <summary>Finds a child by name or path. On asset content a missing child is made.</summary>
        public Transform Find(string path)
        {
            var found = FindExisting(path);
            if (found != null || !gameObject.isContent || string.IsNullOrEmpty(path)) return found;
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                var next = t.children.FirstOrDefault(c => c.name == part);
                if (next == null)
                {
                    var go = new GameObject(part, false);
                    go.isContent = true;
                    EngineHost.roots.Remove(go);
                    go.transform.SetParentInternal(t);
                    if (go.activeInHierarchy) go.HierarchyActiveChanged(true);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        internal Transform FindExisting(string path)
        {
            if (path == null) return null;
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.mParent; if (t == null) return null; continue; }
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 position
        {
            get
            {
                var p = localPosition;
                // Parent rotations are not applied, so a rotated parent does not turn this offset
                // as it would in Unity. For example, a parent with scale (2,2,2) at (1,0,0) and a
                // local position (1,0,0) give (3,0,0).
                for (var t = mParent; t != null; t = t.mParent) p = Vector3.Scale(p, t.localScale) + t.localPosition;
                return p;
            }
            set
            {
                var p = value;
                var chain = new List<Transform>();
                for (var t = mParent; t != null; t = t.mParent) chain.Add(t);
                for (int i = chain.Count - 1; i >= 0; i--)
                {
                    var s = chain[i].localScale;
                    p = p - chain[i].localPosition;
                    p = new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
                }
                localPosition = p;
            }
        }
        public Vector3 lossyScale
        {
            get { var s = localScale; for (var t = mParent; t != null; t = t.mParent) s = Vector3.Scale(s, t.localScale); return s; }
        }
        /// <summary>
        /// Rotation is just the local rotation, so the parents' rotations are not combined in as
        /// they are in Unity's world rotation. eulerAngles and LookAt work on this same local
        /// value.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return localEulerAngles; } set { localEulerAngles = value; } }

        /// <summary>
        /// Moves along the parent's axes with no regard to this transform's rotation, unlike Unity,
        /// whose Translate by default moves in the object's own rotated space.
        /// </summary>
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
        public void Translate(Vector3 v) { localPosition += v; }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude < 1e-12f) return;
            float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
            localRotation = Quaternion.Euler(pitch, yaw, 0);
        }
        /// <summary>
        /// Rotation is left out here, this transform's own included, unlike Unity's TransformPoint
        /// and InverseTransformPoint, which apply it.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return Vector3.Scale(p, lossyScale) + position; }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale; var d = p - position;
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
    }
}
