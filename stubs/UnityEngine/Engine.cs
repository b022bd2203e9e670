// Host entry for running the game's scripts outside the Unity engine (not part of Unity's API):
// object registry, message sending, frame loop, coroutines, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly HashSet<Object> s_DontDestroyOnLoad = new HashSet<Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal static event Action<float> Ticked;
        internal static event Action Resetting;

        // One frame: Time, Ticked, Start, coroutines, Update, LateUpdate, end-of-frame coroutines.
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            // Animators and audio sources advance here, before Start and Update, while in Unity
            // the internal animation update comes after Update and its coroutines and before
            // LateUpdate.
            Ticked?.Invoke(deltaTime);
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (!behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, "Start", null);
                }
            }
            // Coroutines resume here, before Update, while in Unity a coroutine resumed by yield
            // null continues after every Update and before LateUpdate; this frame also sends no
            // FixedUpdate.
            RunCoroutines(false);
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.m_Started && behaviour.isActiveAndEnabled)
                    Send(behaviour, "Update", null);
            }
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.m_Started && behaviour.isActiveAndEnabled)
                    Send(behaviour, "LateUpdate", null);
            }
            RunCoroutines(true);
        }

        // Destroys every object (OnDisable/OnDestroy sent), drops coroutines and resets Time.
        public static void Reset()
        {
            for (int pass = 0; pass < 10 && s_Objects.Count > 0; pass++)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (go.m_Transform.m_Parent == null)
                        Destroy(go);
                }
            }
            foreach (GameObject go in s_Objects)
                go.m_Destroyed = true;
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_DontDestroyOnLoad.Clear();
            Time.Reset();
            Resetting?.Invoke();
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                if (behaviour.m_GameObject.activeInHierarchy)
                    Send(behaviour, "OnApplicationPause", paused);
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component component in go.m_Components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.m_Destroyed)
                        list.Add(behaviour);
                }
            }
            return list;
        }

        // ---- Messages ----

        // The method of that name at any access level, declared in the type or a script base class.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> methods;
            if (!s_Methods.TryGetValue(type, out methods))
                s_Methods[type] = methods = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (methods.TryGetValue(name, out found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(flags))
                {
                    if (method.Name == name && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                    {
                        found = method;
                        break;
                    }
                }
            }
            methods[name] = found;
            return found;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(Object) || t == typeof(object);
        }

        // Calls the named method if the target has one; an exception is logged, not thrown. True if found.
        internal static bool Send(Component target, string name, object value)
        {
            MethodInfo method = FindMethod(target.GetType(), name);
            if (method == null)
                return false;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                args = new object[] { value ?? (type.IsValueType ? Activator.CreateInstance(type) : null) };
            }
            try
            {
                IEnumerator routine = method.Invoke(target, args) as IEnumerator;
                MonoBehaviour behaviour = target as MonoBehaviour;
                if (routine != null && behaviour != null)
                    StartCoroutine(behaviour, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        // Brings a behaviour's messages in line with its state: Awake once active, then OnEnable/OnDisable.
        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (behaviour.m_Destroyed)
                return;
            GameObject go = behaviour.m_GameObject;
            if (!behaviour.m_Awoken && go.activeInHierarchy)
            {
                behaviour.m_Awoken = true;
                Send(behaviour, "Awake", null);
                if (behaviour.m_Destroyed)
                    return;
            }
            bool live = behaviour.m_Enabled && go.activeInHierarchy && !go.m_Destroying;
            if (live != behaviour.m_OnEnableSent)
            {
                behaviour.m_OnEnableSent = live;
                Send(behaviour, live ? "OnEnable" : "OnDisable", null);
            }
        }

        // After an activation change: every behaviour (and animator) of the object and its children; an inactive object's coroutines stop.
        internal static void RefreshTree(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            if (!go.activeInHierarchy)
                StopCoroutines(go);
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                    Refresh(behaviour);
                else if (component is Animator)
                    ((Animator)component).Sync();
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                RefreshTree(child.m_GameObject);
        }

        static void StopCoroutines(GameObject go)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner.m_GameObject, go))
                    co.m_Done = true;
            }
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next wait; a nested IEnumerator is run inside it until it ends.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done)
                    return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                        co.m_Done = true;
                    continue;
                }
                object wait = top.Current;
                IEnumerator nested = wait as IEnumerator;
                if (nested != null && !(wait is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = wait;
                co.m_WaitFrame = Time.frameCount;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object wait = co.m_Wait;
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Time.frameCount <= co.m_WaitFrame)
                return false;
            AsyncOperation operation = wait as AsyncOperation;
            if (operation != null)
                return operation.isDone;
            CustomYieldInstruction custom = wait as CustomYieldInstruction;
            if (custom != null)
                return !custom.keepWaiting;
            Coroutine other = wait as Coroutine;
            if (other != null)
                return other.m_Done;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done)
                    continue;
                if (!co.m_Owner.m_GameObject.activeInHierarchy || co.m_Owner.m_Destroyed)
                    co.m_Done = true;
                else if (Ready(co, endOfFrame))
                    Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj)
        {
            // Destruction takes effect at once, as with Unity's DestroyImmediate; Unity's Destroy
            // instead waits until the current frame's update loop is over before the object goes.
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                if (go.m_Destroying)
                    return;
                Transform parent = go.m_Transform.m_Parent;
                DestroyTree(go);
                if (parent != null)
                    parent.m_Children.Remove(go.m_Transform);
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (component != null)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                    SendDestroyMessages(behaviour, false);
                component.m_Destroyed = true;
                component.m_GameObject.m_Components.Remove(component);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.m_Destroying = true;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
            StopCoroutines(go);
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null)
                    SendDestroyMessages(behaviour, true);
            }
            foreach (Component component in go.m_Components)
                component.m_Destroyed = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void SendDestroyMessages(MonoBehaviour behaviour, bool wholeObject)
        {
            if (behaviour.m_OnEnableSent)
            {
                behaviour.m_OnEnableSent = false;
                Send(behaviour, "OnDisable", null);
            }
            if (!wholeObject)
            {
                foreach (Coroutine co in s_Coroutines)
                {
                    if (ReferenceEquals(co.m_Owner, behaviour))
                        co.m_Done = true;
                }
            }
            if (behaviour.m_Awoken)
                Send(behaviour, "OnDestroy", null);
        }

        // ---- Find ----

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (type.IsInstanceOfType(go))
                    yield return go;
                foreach (Component component in go.m_Components)
                {
                    if (!component.m_Destroyed && type.IsInstanceOfType(component))
                        yield return component;
                }
            }
        }

        // ---- Instantiate ----

        // Copies the object's whole GameObject hierarchy; references into the copied hierarchy point at the copies.
        internal static Object Instantiate(Object original, Transform parent)
        {
            GameObject sourceRoot = original as GameObject;
            Component sourceComponent = original as Component;
            if (sourceComponent != null)
                sourceRoot = sourceComponent.m_GameObject;
            if (sourceRoot == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CopyTree(sourceRoot, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            }
            root.name = sourceRoot.name + "(Clone)";
            Transform t = root.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else
            {
                t.m_LocalPosition = sourceRoot.m_Transform.position;
                t.m_LocalRotation = sourceRoot.m_Transform.rotation;
            }
            RefreshTree(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            Transform from = source.m_Transform;
            RectTransform rect = from as RectTransform;
            if (rect != null)
            {
                go.ReplaceTransform(new RectTransform());
                ((RectTransform)go.m_Transform).sizeDelta = rect.sizeDelta;
            }
            Transform to = go.m_Transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            map[source] = go;
            map[from] = to;
            foreach (Component component in source.m_Components)
            {
                if (component is Transform || component.m_Destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.m_GameObject = go;
                Behaviour behaviour = component as Behaviour;
                if (behaviour != null)
                    ((Behaviour)copy).m_Enabled = behaviour.m_Enabled;
                go.m_Components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in from.m_Children)
            {
                GameObject childCopy = CopyTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = to;
                to.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        // Script classes copy their serialized fields (as the engine does); the engine's own stand-ins copy all their fields.
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (field.IsNotSerialized || field.IsLiteral)
                        continue;
                    if (!engineType && (field.IsInitOnly || !IsSerializable(field.FieldType)
                        || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false))))
                        continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            Object obj = value as Object;
            if (!ReferenceEquals(obj, null))
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
                return value;
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
            {
                try
                {
                    return Activator.CreateInstance(type, value);
                }
                catch (Exception)
                {
                    return value;
                }
            }
            if (depth < 8 && type.Assembly != typeof(Object).Assembly && IsSerializable(type)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object copy = Activator.CreateInstance(type, true);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!field.IsNotSerialized && !field.IsInitOnly && IsSerializable(field.FieldType)
                            && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)))
                            field.SetValue(copy, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        // The field types the engine serializes.
        static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
                return true;
            if (type.IsArray)
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            // Recurses into the element type, so a List of Lists or a List of arrays counts as
            // serializable here, while Unity does not serialize such nested collections.
            if (type.IsGenericType)
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(type.GetGenericArguments()[0]);
            if (type.Assembly == typeof(Object).Assembly)
                return true;
            return type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
                && !(type.Namespace ?? "").StartsWith("System");
        }
    }
}
