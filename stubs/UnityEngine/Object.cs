// Stand-in for Unity's object model: objects that die on Destroy, GameObjects with components,
// lifecycle messages by reflection, copying hierarchies on Instantiate and a dormant build mode for
// scenes and prefabs whose fields are set before their Awake.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_bDestroyed;
        string m_strName;

        public virtual string name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public static bool IsAlive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.m_bDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool bAliveA = IsAlive(a);
            bool bAliveB = IsAlive(b);
            if (!bAliveA || !bAliveB)
            {
                return bAliveA == bAliveB;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return IsAlive(obj);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other) || (other == null && m_bDestroyed);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Destruction takes effect at once here, including OnDisable and OnDestroy, unlike Unity,
        /// which delays the actual destruction until after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.Kill();
                return;
            }
            Component component = obj as Component;
            if (component != null)
            {
                component.gameObject.RemoveComponent(component);
                return;
            }
            obj.m_bDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // The root of the given object's hierarchy is marked here, even for a child, while
            // Unity's DontDestroyOnLoad works only for root GameObjects (or components on them)
            // and warns for others.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.m_bKeepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in GameObject.s_live.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // An original that is neither a GameObject nor a Component, such as a
            // ScriptableObject, throws an InvalidCastException here, whereas Unity's Instantiate
            // clones such objects too.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool bDormant = GameObject.s_bBuildDormant;
            GameObject.s_bBuildDormant = true;
            GameObject copy = CopyHierarchy(source, map);
            GameObject.s_bBuildDormant = bDormant;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (!bDormant)
            {
                copy.Awaken();
            }
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name + (source.transform.parent == null ? "(Clone)" : ""), source.transform is RectTransform);
            map[source] = copy;
            source.transform.CopyPoseTo(copy.transform);
            map[source.transform] = copy.transform;
            copy.m_bActiveSelf = source.m_bActiveSelf;
            foreach (Component component in source.m_components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component created = copy.AddComponent(component.GetType());
                map[component] = created;
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsInitOnly || field.IsLiteral || field.IsNotSerialized)
            {
                return false;
            }
            if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
            {
                return false;
            }
            return !typeof(Delegate).IsAssignableFrom(field.FieldType);
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (target is Behaviour)
            {
                ((Behaviour)target).SetEnabledQuietly(((Behaviour)source).enabled);
            }
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool bEngineField = type.Namespace != null && !field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(field.FieldType);
                    object value = field.GetValue(source);
                    if ((IsSerialized(field) || bEngineField) && IsSerializedValue(value))
                    {
                        field.SetValue(target, CopyValue(value, map));
                    }
                }
            }
        }

        static bool IsSerializedValue(object value)
        {
            if (value == null || value is Object || value is string || value is Delegate || value is IList)
            {
                return true;
            }
            return value.GetType().IsValueType || value.GetType().IsSerializable;
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Delegate del = value as Delegate;
            if (del != null)
            {
                Delegate result = null;
                foreach (Delegate single in del.GetInvocationList())
                {
                    object newTarget = single.Target is Object ? CopyValue(single.Target, map) : single.Target;
                    result = Delegate.Combine(result, newTarget == null ? single : Delegate.CreateDelegate(single.GetType(), newTarget, single.Method));
                }
                return result;
            }
            Type valueType = value.GetType();
            if (valueType.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(valueType.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    array.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return array;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(valueType);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (valueType.IsValueType || !valueType.IsSerializable)
            {
                return value;
            }
            // A nested serializable object is rebuilt with every instance field, private and
            // [NonSerialized] ones included, unlike Unity's serializer, which copies only public
            // or [SerializeField] fields of such classes.
            object instance = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(valueType);
            for (Type type = valueType; type != null && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(instance, CopyValue(field.GetValue(value), map));
                }
            }
            return instance;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            T instance = new T();
            instance.name = typeof(T).Name;
            // Only OnEnable is sent here, whereas Unity also calls Awake on a ScriptableObject
            // made by CreateInstance, before OnEnable.
            Messages.Send(instance, "OnEnable");
            return instance;
        }

        /// <summary>
        /// An asset as the host loads it: its serialized fields from JSON, then OnEnable.
        /// </summary>
        public static T LoadAsset<T>(string strJson, string strName) where T : ScriptableObject, new()
        {
            T instance = new T();
            instance.name = strName;
            JsonUtility.FromJsonOverwrite(strJson, instance);
            Messages.Send(instance, "OnEnable");
            return instance;
        }

        /// <summary>
        /// Sends a message such as OnApplicationFocus(bool) to every live, active behaviour.
        /// </summary>
        public static void BroadcastToAll(string strMessage, object arg)
        {
            foreach (GameObject go in GameObject.GetLiveObjects())
            {
                if (!go.m_bDestroyed && go.transform.parent == null)
                {
                    Messages.Broadcast(go, strMessage, true, arg);
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }

    }

    public class Behaviour : Component
    {
        bool m_bEnabled = true;

        internal void SetEnabledQuietly(bool bEnabled)
        {
            m_bEnabled = bEnabled;
        }

        public bool enabled
        {
            get { return m_bEnabled; }
            set
            {
                if (m_bEnabled == value)
                {
                    return;
                }
                m_bEnabled = value;
                MonoBehaviour behaviour = this as MonoBehaviour;
                if (behaviour != null && behaviour.m_bAwoken && m_gameObject.activeInHierarchy && m_gameObject.m_bLive)
                {
                    Messages.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled { get { return m_bEnabled && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_bAwoken;
        internal bool m_bStarted;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.m_bDone = true;
            }
        }

        public void StopAllCoroutines()
        {
            Coroutine.StopAll(this);
        }

        /// <summary>
        /// A pending Invoke here is a coroutine, so StopAllCoroutines or deactivating the object
        /// cancels it, whereas Unity's StopAllCoroutines leaves Invoke calls alone.
        /// </summary>
        public void Invoke(string strMethodName, float fTime)
        {
            Coroutine.Start(this, InvokeLater(strMethodName, fTime));
        }

        IEnumerator InvokeLater(string strMethodName, float fTime)
        {
            yield return new WaitForSeconds(fTime);
            Messages.Send(this, strMethodName);
        }
    }

    public sealed class GameObject : Object
    {
        public static bool s_bBuildDormant;
        internal static List<GameObject> s_live = new List<GameObject>();

        internal List<Component> m_components = new List<Component>();
        internal bool m_bActiveSelf = true;
        internal bool m_bLive;
        internal bool m_bKeepOnLoad;
        Transform m_transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string strName) : this(strName, false)
        {
        }

        public GameObject(string strName, bool bRect)
        {
            name = strName;
            m_transform = bRect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!s_bBuildDormant)
            {
                m_bLive = true;
                s_live.Add(this);
            }
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_bActiveSelf; } }
        public bool activeInHierarchy { get { return m_bActiveSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); } }

        public T GetComponent<T>()
        {
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Inactive parents are searched too, unlike Unity's GetComponentInParent&lt;T&gt;(), which
        /// skips inactive GameObjects unless includeInactive is passed.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A List is returned here, while Unity's GetComponents&lt;T&gt;() returns an array.
        /// </summary>
        public List<T> GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component component in m_components)
            {
                if (component is T)
                {
                    found.Add((T)(object)component);
                }
            }
            return found;
        }

        /// <summary>
        /// Components on inactive children are included here, unlike Unity's
        /// GetComponentsInChildren&lt;T&gt;(), which skips inactive GameObjects by default and
        /// returns an array rather than a List.
        /// </summary>
        public List<T> GetComponentsInChildren<T>()
        {
            List<T> found = GetComponents<T>();
            foreach (Transform child in m_transform.m_children)
            {
                found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type.Namespace == "UnityEngine.UI" && !(m_transform is RectTransform))
            {
                ConvertToRect();
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type required = ((RequireComponent)attribute).m_type;
                if (!m_components.Exists(c => required.IsInstanceOfType(c)))
                {
                    AddComponent(required);
                }
            }
            if (m_bLive && activeInHierarchy && component is MonoBehaviour)
            {
                Messages.AwakeAndEnable((MonoBehaviour)component);
            }
            return component;
        }

        void ConvertToRect()
        {
            RectTransform rect = new RectTransform();
            rect.m_gameObject = this;
            m_transform.CopyPoseTo(rect);
            Transform oldParent = m_transform.parent;
            int nIndex = m_transform.GetSiblingIndex();
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.SetParent(rect, false);
            }
            m_transform.SetParent(null, false);
            m_components[m_components.IndexOf(m_transform)] = rect;
            m_transform = rect;
            if (oldParent != null)
            {
                rect.SetParent(oldParent, false);
                rect.SetSiblingIndex(nIndex);
            }
        }

        internal void RemoveComponent(Component component)
        {
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.m_bAwoken && m_bLive)
            {
                if (behaviour.enabled && activeInHierarchy)
                {
                    Messages.Send(behaviour, "OnDisable");
                }
                Messages.Send(behaviour, "OnDestroy");
                Coroutine.StopAll(behaviour);
            }
            m_components.Remove(component);
            component.m_bDestroyed = true;
        }

        public void SetActive(bool bActive)
        {
            if (m_bActiveSelf == bActive)
            {
                return;
            }
            bool bWasActive = activeInHierarchy;
            if (!bActive && bWasActive && m_bLive)
            {
                Messages.Broadcast(this, "OnDisable", true);
                foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
                {
                    Coroutine.StopAll(behaviour);
                }
            }
            m_bActiveSelf = bActive;
            if (bActive && activeInHierarchy && m_bLive)
            {
                Messages.ActivateTree(this);
            }
        }

        /// <summary>
        /// Makes a dormant hierarchy (a built scene or a copy) part of the running game: Awake and
        /// OnEnable run on its active objects, the inactive ones wake when they are activated.
        /// </summary>
        public void Awaken()
        {
            MarkLive(this);
            if (activeInHierarchy)
            {
                Messages.ActivateTree(this);
            }
        }

        static void MarkLive(GameObject go)
        {
            if (!go.m_bLive && !go.m_bDestroyed)
            {
                go.m_bLive = true;
                s_live.Add(go);
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                MarkLive(child.gameObject);
            }
        }

        internal void Kill()
        {
            if (m_bLive && activeInHierarchy)
            {
                Messages.Broadcast(this, "OnDisable", true);
            }
            m_transform.SetParent(null, false);
            KillTree(this);
        }

        static void KillTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                KillTree(child.gameObject);
            }
            if (go.m_bLive)
            {
                foreach (Component component in go.m_components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.m_bAwoken)
                    {
                        Messages.Send(behaviour, "OnDestroy");
                        Coroutine.StopAll(behaviour);
                    }
                }
                s_live.Remove(go);
            }
            go.m_bDestroyed = true;
            foreach (Component component in go.m_components)
            {
                component.m_bDestroyed = true;
            }
        }

        public static void DestroyAllButKept()
        {
            foreach (GameObject go in s_live.ToArray())
            {
                if (!go.m_bDestroyed && go.transform.parent == null && !go.m_bKeepOnLoad)
                {
                    Destroy(go);
                }
            }
        }

        public static List<GameObject> GetLiveObjects()
        {
            return new List<GameObject>(s_live);
        }

        public static GameObject Find(string strName)
        {
            // The whole name is compared, so a path such as "Parent/Child" matches nothing here,
            // while Unity's GameObject.Find treats '/' as a hierarchy path.
            return s_live.Find(go => go.name == strName && go.activeInHierarchy);
        }
    }

    internal static class Messages
    {
        static Dictionary<string, MethodInfo> s_cache = new Dictionary<string, MethodInfo>();

        internal static MethodInfo Find(Type type, string strName)
        {
            string strKey = type.FullName + "." + strName;
            MethodInfo method;
            if (!s_cache.TryGetValue(strKey, out method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == strName && candidate.GetParameters().Length <= 1)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                s_cache[strKey] = method;
            }
            return method;
        }

        internal static void Send(object target, string strName, object arg = null)
        {
            MethodInfo method = Find(target.GetType(), strName);
            if (method == null)
            {
                return;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { arg } : null;
            try
            {
                object result = method.Invoke(target, args);
                IEnumerator routine = result as IEnumerator;
                if (routine != null && target is MonoBehaviour)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour behaviour)
        {
            if (!behaviour.m_bAwoken)
            {
                behaviour.m_bAwoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.m_bDestroyed && behaviour.gameObject.activeInHierarchy)
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.m_bActiveSelf || go.m_bDestroyed)
            {
                return;
            }
            foreach (Component component in go.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && !behaviour.m_bDestroyed && go.m_bLive)
                {
                    AwakeAndEnable(behaviour);
                }
                if (go.m_bDestroyed)
                {
                    return;
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                ActivateTree(child.gameObject);
            }
        }

        internal static void Broadcast(GameObject go, string strName, bool bEnabledOnly, object arg = null)
        {
            if (!go.m_bActiveSelf)
            {
                return;
            }
            foreach (Component component in go.m_components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.m_bAwoken && (!bEnabledOnly || behaviour.enabled))
                {
                    Send(behaviour, strName, arg);
                }
            }
            foreach (Transform child in go.transform.m_children.ToArray())
            {
                Broadcast(child.gameObject, strName, bEnabledOnly, arg);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal Type m_type;

        /// <summary>
        /// Only one required type is accepted here, while Unity's RequireComponent also has
        /// constructors taking two or three types.
        /// </summary>
        public RequireComponent(Type type)
        {
            m_type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float fMin, float fMax)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
    }
}
