// Part of the Unity engine stand-in (see README.md): the scene and the frame loop that the Unity player ran.
// The Player (stubs/Player) drives it: it feeds input, then calls RunFrame() once a frame. A frame is:
// the host page's answers, Start for new behaviours, FixedUpdate, Update, coroutines, LateUpdate, OnBecameVisible/Invisible,
// WaitForEndOfFrame coroutines, then the objects destroyed during the frame go. Time moves 1/60 s before
// every frame but the first.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Action> _nextFrame = new List<Action>();
        private static int _frame;

        public static bool QuitRequested { get; internal set; }

        // A coroutine waits on the network (a WWW, a bundle) that has not answered yet.
        public static bool WaitingForIO
        {
            get
            {
                foreach (Coroutine co in _coroutines)
                {
                    IWaitable waitable = co.Waiting as IWaitable;
                    if (!co.Done && waitable != null && waitable.KeepWaiting)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // The root objects of the scene, in the order they were made.
        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in _objects)
            {
                if (go.transform._parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        public static void RunFrame()
        {
            if (_frame > 0)
            {
                Time.Advance();
            }
            _frame++;
            Input.BeginFrame();
            RunNextFrame();
            RunStarts();
            // FixedUpdate runs exactly once per frame here. Unity calls it zero or more times a
            // frame, once for each fixed timestep that has elapsed.
            Broadcast("FixedUpdate");
            Broadcast("Update");
            ResumeCoroutines(false);
            Broadcast("LateUpdate");
            SendVisibility();
            ResumeCoroutines(true);
            DestroyPending();
            Input.EndFrame();
        }

        // What the host sends back (the web page's answers) arrives at the start of the next frame.
        internal static void AtNextFrame(Action action)
        {
            _nextFrame.Add(action);
        }

        private static void RunNextFrame()
        {
            Action[] actions = _nextFrame.ToArray();
            _nextFrame.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return _objects.ToArray();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type, bool activate)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go._components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                _behaviours.Add(mb);
                if (activate && go.activeInHierarchy)
                {
                    Wake(mb);
                }
            }
            return c;
        }

        // Awake once, then OnEnable, for a behaviour whose object is now active in the hierarchy.
        private static void Wake(MonoBehaviour mb)
        {
            if (!mb._awoken)
            {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb._onEnabled && !mb._destroyed && mb.gameObject.activeInHierarchy)
            {
                mb._onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb._onEnabled)
            {
                mb._onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool isActive)
        {
            foreach (GameObject o in Tree(go))
            {
                if (o.activeInHierarchy != isActive)
                {
                    continue;
                }
                foreach (Component c in o._components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb._destroyed)
                    {
                        continue;
                    }
                    if (isActive)
                    {
                        Wake(mb);
                    }
                    else
                    {
                        Sleep(mb);
                        StopCoroutines(mb);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            MonoBehaviour mb = behaviour as MonoBehaviour;
            if (mb == null || mb._destroyed || mb.gameObject == null || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
            }
            else
            {
                Sleep(mb);
            }
        }

        // The object and all below it, parents first.
        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(root);
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform._children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in _behaviours.ToArray())
                {
                    if (mb._onEnabled && !mb._started && !mb._destroyed)
                    {
                        mb._started = true;
                        any = true;
                        object result = Send(mb, "Start");
                        if (result is IEnumerator)
                        {
                            StartCoroutine(mb, (IEnumerator)result);
                        }
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            // Behaviours get each message in the order they were added to _behaviours. Unity
            // promises no order across scripts unless a script execution order is set.
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._onEnabled && mb._started && !mb._destroyed)
                {
                    Send(mb, message);
                }
            }
        }

        // No camera culls here: an object is in view while it is active and has no disabled Renderer.
        private static void SendVisibility()
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (mb._destroyed || (Find(mb.GetType(), "OnBecameVisible") == null && Find(mb.GetType(), "OnBecameInvisible") == null))
                {
                    continue;
                }
                Renderer renderer = mb.gameObject.GetComponent<Renderer>();
                // Here an object with no Renderer counts as visible and still gets these messages.
                // Unity sends OnBecameVisible and OnBecameInvisible only to scripts on an object
                // whose Renderer a camera starts or stops seeing.
                bool visible = mb.gameObject.activeInHierarchy && (renderer == null || renderer.enabled);
                if (visible != mb._visible)
                {
                    mb._visible = visible;
                    Send(mb, visible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }

        // Unity calls its messages on methods of any access level, found by name.
        private static MethodInfo Find(Type type, string message)
        {
            (Type, string) key = (type, message);
            MethodInfo method;
            if (!_messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[key] = method;
            }
            return method;
        }

        private static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo method = Find(mb.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            Debug.LogError(e.ToString());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (owner._destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            Step(co);
            if (!co.Done)
            {
                _coroutines.Add(co);
            }
            return co;
        }

        private static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co.Owner, owner))
                {
                    co.Done = true;
                }
            }
        }

        // Runs the coroutine to its next yield; a yielded IEnumerator runs nested until it ends.
        private static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    co.Done = true;
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    if (co.Stack.Count == 0)
                    {
                        co.Done = true;
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.Stack.Push((IEnumerator)current);
                    continue;
                }
                co.Waiting = current;
                co.YieldFrame = _frame;
                co.YieldTime = Time.time;
                return;
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Done)
                {
                    continue;
                }
                if (co.Owner._destroyed)
                {
                    co.Done = true;
                    continue;
                }
                if ((co.Waiting is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (!endOfFrame && !Ready(co))
                {
                    continue;
                }
                Step(co);
            }
            _coroutines.RemoveAll(c => c.Done);
        }

        private static bool Ready(Coroutine co)
        {
            if (co.YieldFrame >= _frame)
            {
                return false;
            }
            WaitForSeconds wait = co.Waiting as WaitForSeconds;
            if (wait != null)
            {
                return Time.time - co.YieldTime >= wait.Seconds;
            }
            IWaitable waitable = co.Waiting as IWaitable;
            if (waitable != null)
            {
                return !waitable.KeepWaiting;
            }
            Coroutine other = co.Waiting as Coroutine;
            if (other != null)
            {
                return other.Done;
            }
            // Any other yielded value, null included, resumes after Update on a later frame. A
            // value that Unity resumes at another point in the frame, such as WaitForFixedUpdate
            // after the physics step, resumes here with the rest.
            return true;
        }

        internal static void DestroyAtFrameEnd(Object obj)
        {
            if (!_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        private static void DestroyPending()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            // In this stub, destroying a Transform destroys its whole GameObject. Unity refuses to
            // destroy a Transform and logs an error instead.
            if (component is Transform)
            {
                go = component.gameObject;
                component = null;
            }
            if (go != null)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject o in tree)
                {
                    foreach (Component c in o._components.ToArray())
                    {
                        Remove(c);
                    }
                }
                if (go.transform._parent != null)
                {
                    go.transform._parent._children.Remove(go.transform);
                }
                foreach (GameObject o in tree)
                {
                    _objects.Remove(o);
                    o._destroyed = true;
                    o.transform._destroyed = true;
                }
            }
            else if (component != null)
            {
                Remove(component);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void Remove(Component c)
        {
            if (c is Transform || c._destroyed)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Sleep(mb);
                if (mb._awoken)
                {
                    Send(mb, "OnDestroy");
                }
                _behaviours.Remove(mb);
                StopCoroutines(mb);
            }
            c.gameObject._components.Remove(c);
            c._destroyed = true;
        }
    }
}
